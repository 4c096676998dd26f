/*
 * Keeps process-wide registries: the open drawings known to the add-in and the list of valid layer
 * codes. Both lists are static, so every command sees the same entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace CADLocation
{
    public static class DwgCollection
    {
        public static List<string> Codes;

        public static List<DwgData> Datas = new List<DwgData>();

        /// <summary>
        /// Returns null both when Datas has not been created and when no drawing has that name; the
        /// first match wins.
        /// </summary>
        public static DwgData FindByName(string docname)
        {
            DwgData result;
            if (Datas == null)
            {
                result = null;
            }
            else
            {
                result = Datas.Find((DwgData p) => p.name == docname);
            }
            return result;
        }

        /// <summary>
        /// Datas must already exist. A document with no tag is ignored. An existing entry with the
        /// same guid is replaced, which keeps at most one entry per guid.
        /// </summary>
        public static void AddDwgData(Autodesk.AutoCAD.ApplicationServices.Document doc)
        {
            string guid = XDataHelp.GetDocTag(doc);
            if (!string.IsNullOrEmpty(guid))
            {
                DwgData dwg = Datas.Find((DwgData p) => p.Guid == guid);
                bool flag = dwg != null;
                if (flag)
                {
                    Datas.Remove(dwg);
                }
                dwg = new DwgData(doc.Name, guid, doc);
                Datas.Add(dwg);
            }
        }

        /// <summary>
        /// Each call rebuilds Codes from scratch. The local variable Datas hides the static field,
        /// which is left unchanged.
        /// </summary>
        public static void CreateCodes()
        {
            Codes = new List<string>();
            IEnumerable<string> Datas = from s in new List<string>//①定义数据源
                                        {
                                            "CR","KC","KR","KT","JR","CL","LA","LB","LC","LD","LE","LF","LG","LH","LI","LJ",
                                            "LK","LL","LM","LN","LO","LP","LQ","LR","A","B","C","D","E","F","G","H","I","J","K",
                                            "L","M","N","O","P","Q","R","S","T","U","V","W","X","Y","Z"
                                        }
                                        select s;//②为每一个数据源编写查询表达式（select）

            // Every prefix gets 99 codes, for example LA01 to LA09 and then LA10 to LA99. The 50
            // prefixes give 4950 codes.
            foreach (string s2 in Datas)
            {
                for (int i = 1; i < 10; i++)
                {
                    //添加编号是一位数的图层
                    Codes.Add(s2 + "0" + i);
                }
                for (int j=10; j<=99; j++)
                {
                    //添加编号是两位数的图层
                    Codes.Add(s2 + j);
                }
            }
        }
    }
}
