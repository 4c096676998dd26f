/*
 * Holds the form's small key-selector functions, a line type whose start and end points are
 * coordinate arrays, and three callback signatures that each take one untyped argument.
 */
using Calculator;
using EnumCollection;
using Jalrelio;
using Jalrelio.Windows.Messaging;
using Microsoft.Win32;
using NPOI.XSSF.UserModel;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Windows.Forms;
namespace ALRELIN._0._1
{
    public partial class 灯具计算窗口 : System.Windows.Forms.Form, IMessageFilter
    {
        /// <summary>
        /// Returns its argument unchanged, so it can act as an identity key wherever a selector is
        /// required.
        /// </summary>
        private static    int SelectIndex(int s) => s;
        private static    int SelectRow(int s) => s;
        /// <summary>
        /// Maps a copied cell to its columnindex value.
        /// </summary>
        private static    int SelectCopyColumn(CopyModel predicate) => predicate.columnindex;
        private static    int SelectOrderKey(int s) => s;
        private static    int SelectDistinctKey(int predicate) => predicate;
        /// <summary>
        /// Keys a column pair by its integer key rather than by the column object.
        /// </summary>
        private static    int SelectColumnKey(KeyValuePair<int, DataGridViewColumn> s) => s.Key;
        private static    int SelectSortKey(int pre) => pre;
        public class TempLine
        {
                      /// <summary>
                      /// The array is stored by reference, so later changes the caller makes to
                      /// that same array show through here.
                      /// </summary>
                      private double[] startPointValue;
                      private double[] endPointValue;
            public   double[] startPoint
            {
                set => startPointValue = value;
            }
            public   double[] endPoint
            {
                get =>            endPointValue;
                set => endPointValue = value;
            }
        }
        /// <summary>
        /// The single object parameter means the target must cast its argument back to the expected
        /// type.
        /// </summary>
        private delegate void BlockExtractDelegate(object obj);
        private delegate void GetTableDelegate(object obj);
        private delegate void UpdateLayer(object obj);
    }
}
