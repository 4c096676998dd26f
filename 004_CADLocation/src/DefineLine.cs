/*
 * A drawing line that also records its parent's handle and an index.
 */
using Autodesk.AutoCAD.DatabaseServices;

namespace CADLocation
{
    public class DefineLine : Line
    {
        public string ParentHandle { get; set; }

        public string Index { get; set; }
    }
}
