/*
 * Wraps the editor's get and set current-view calls; SetCurrentView disposes the passed record
 * afterwards, so callers must not reuse it.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

namespace CADLocation
{
    public class ViewManager
    {
        public static ViewTableRecord GetCurrentView(Editor ed)
        {
            ViewTableRecord result = ed.GetCurrentView();
            return result;
        }

        public static void SetCurrentView(ViewTableRecord vtr, Editor ed)
        {
            ed.SetCurrentView(vtr);
            vtr.Dispose();
        }
    }
}
