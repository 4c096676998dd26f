/*
 * Describes one grid column: name, position, display flag, header color, width and a free Tag.
 */
using System;

namespace CADLocation
{
    [Serializable]
    public class Column
    {
        public string ColumnName { get; private set; }
        public int ColumnIndex { get; private set; }
        public string Handle { get; private set; }
        public object Tag { get; set; }
        public bool Show { get; set; }
        public MyColor HeadColor { get; set; }
        public int Width { get; set; }

        /// <summary>
        /// Only this method writes ColumnIndex, and ColumnCollection calls it to keep it equal to
        /// the list position.
        /// </summary>
        /// <summary>
        /// A shown column with the default header colour and a GUID handle of its own.
        /// </summary>
        public Column(string name)
        {
            ColumnName = name;
            Handle = Guid.NewGuid().ToString();
            HeadColor = MyColor.DefaultColor();
            Show = true;
        }
        public void UpdateIndex(int index)
        {
            this.ColumnIndex = index;
        }
    }
}
