/*
 * Gives static shortcuts to the active drawing document and to its editor and database. Each
 * property reads through the document manager on every call, so it always follows whichever
 * document is active at that moment.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace CADLocation
{
    class app
    {
        ///<summary>
        ///当前CAD应用程序的文档
        ///</summary>
        static public Autodesk.AutoCAD.ApplicationServices.Document doc
        {
            get
            {
                // MdiActiveDocument is null when no document is active, and then ed and db will
                // throw on access.
                return Application.DocumentManager.MdiActiveDocument;
            }
        }
        ///<summary>
        ///当前CAD应用程序文档的编辑器属性
        ///</summary>
        static public Autodesk.AutoCAD.EditorInput.Editor ed
        {
			get
			{
				return app.doc.Editor;
			}
		}
        ///<summary>
        ///当前CAD应用程序文档的数据库
        ///</summary>
        static public Autodesk.AutoCAD.DatabaseServices.Database db
        {
			get
			{
				return app.doc.Database;
			}
		}
    }
}
