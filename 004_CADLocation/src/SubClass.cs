/*
 * Holds static state that the whole routing tool shares through auto-properties: the start and end
 * blocks, the end connection type, lists of polylines and blocks, detection results, the current
 * transaction, and block insertion settings. Nothing is initialized here, so reference-typed
 * values are null and Check is 0 until some other code sets them. Every user reads and writes the
 * same single copy, so values remain from one use to the next until they are overwritten.
 */
using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Geometry;

namespace CADLocation
{
    ///<summary>
    ///SubClass
    ///</summary>
    public class SubClass
    {
        ///<summary>
        ///Start
        ///</summary>
        public static BlockReference Start
        {
            get;
            set;
        }
        ///<summary>
        ///End
        ///</summary>
        public static BlockReference End
        {
            get;
            set;
        }
        ///<summary>
        ///resultLines
        ///</summary>
        public static TempResult resultLines
        {
            get;
            set;
        }
        ///<summary>
        ///EndType
        ///</summary>
        public static ConnectionType EndType
        {
            get;
            set;
        }
        ///<summary>
        ///Check
        ///</summary>
        public static double Check
        {
            get;
            set;
        }
        ///<summary>
        ///Ponts
        ///</summary>
        public static List<DPline> Ponts
        {
            get;
            set;
        }
        ///<summary>
        ///Gaps
        ///</summary>
        public static List<DPline> Gaps
        {
            get;
            set;
        }
        ///<summary>
        ///Pipes
        ///</summary>
        public static List<DPline> Pipes
        {
            get;
            set;
        }
        ///<summary>
        ///Blocks
        ///</summary>
        public static List<DefineBlock> Blocks
        {
            get;
            set;
        }
        ///<summary>
        ///BasicCalc
        ///</summary>
        public static string BasicCalc
        {
            get;
            set;
        }
        ///<summary>
        ///检测结果集
        ///</summary>
        public static List<DetectedResult> LastResults
        {
            get;
            set;
        }
        ///<summary>
        ///最后的端头
        ///</summary>
        public static string LastEndHandle
        {
            get;
            set;
        }
        ///<summary>
        ///继续判断
        ///</summary>
        ///<typepara>bool</typepara>
        public static bool Continue
        {
            get;
            set;
        }
        ///<summary>
        ///当前数据库事务
        ///</summary>
        public static Transaction Tran
        {
            // Only a reference to a transaction is kept here; nothing in this class starts,
            // commits or disposes it.
            get;
            set;
        }
        ///<summary>
        ///块定义
        ///</summary>
        public static ObjectId BlockID
        {
            get;
            set;
        }
        ///<summary>
        ///块图层
        ///</summary>
        public static string BlockLayer
        {
            get;
            set;
        }
        ///<summary>
        ///块颜色
        ///</summary>
        public static Color BlcokColor
        {
            // The property name is spelled BlcokColor, and callers must use that spelling.
            get;
            set;
        }
        ///<summary>
        ///块缩放比例
        ///</summary>
        public static Scale3d BlockScale
        {
            get;
            set;
        }
        ///<summary>
        ///块属性
        ///</summary>
        public static Dictionary<string, string> BlockAttdef
        {
            get;
            set;
        }
        ///<summary>
        ///条件列表
        ///</summary>
        public static DefineCondition condition
        {
            get;
            set;
        }
        /// <summary>
        /// The major version number is read from the running application on every access, not
        /// stored.
        /// </summary>
        internal static int CADVersion
        {
            get
            {
                // The Core Application class is named in full here because SubClass has no alias
                // for it.
                return Autodesk.AutoCAD.ApplicationServices.Core.Application.Version.Major;
            }
        }
    }
}
