/*
 * Reads electrical base setting rows from ElectricalBasicDal and maps each row into an
 * ElectricalBasicModel with text fields, a binary start point, seven layer names and an optional
 * sign. GetSet and GetSetBySystemID build lists, GetModel builds a single object, and GetSystemIDs
 * returns only the system identifier column. All four read through the shared dal field. No rows
 * yields an empty list, or null from GetModel.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ALRELIN._0._1
{
    public class ElectricalBasicBll
    {
        /// <summary>
        /// Data access object used by every loading method below.
        /// </summary>
        ElectricalBasicDal dal;
        public Dictionary<string, Sign> UpdateSignDics { set { dicupdateSigns = value; }}

        public ElectricalBasicBll()
        {
            dal = new ElectricalBasicDal();
            UpdateSignDics = new Dictionary<string, Sign>();
        }

        /// <summary>
        /// 保存配电箱设置：有则更新，无则新增
        /// </summary>
        public bool Save(ElectricalBasicModel model)
        {
            return dal.Update(model) || dal.Insert(model);
        }

        public bool Delete(params string[] ids)
        {
            return dal.Delete(ids);
        }

        /// <summary>
        /// 记下配电箱的标记，SaveChanges 时写入
        /// </summary>
        public void EditSingerMark(string id, Sign? sign)
        {
            if (dicupdateSigns.ContainsKey(id)) dicupdateSigns.Remove(id);
            dicupdateSigns.Add(id, sign ?? Sign.Default);
        }

        /// <summary>
        /// 写入记下的标记并清空
        /// </summary>
        public void SaveChanges()
        {
            dal.BulkInsert(dicupdateSigns);
            dicupdateSigns.Clear();
        }

        /// <summary>
        /// Returns an empty list rather than null when the query yields no rows, so callers can
        /// iterate directly.
        /// </summary>
        public List<ElectricalBasicModel> GetSet(params string[] keys)
        {
            DataTable dt = dal.GetSet(keys);
            if (dt == null || dt.Rows.Count == 0) return new List<ElectricalBasicModel>();
            List<ElectricalBasicModel> models = new List<ElectricalBasicModel>();
            foreach (DataRow row in dt.Rows)
            {
                ElectricalBasicModel model = new ElectricalBasicModel();
                model.ID = row["ProjectID"].ToString();
                model.layerHeight = row["layerHeight"].ToString();
                model.Retain = row["Retain"].ToString();
                // DBNull converts to an empty string, so a missing start point becomes null; any
                // other value is cast to a byte array.
                model.startpoint = string.IsNullOrEmpty(row["startpoint"]
                    .ToString()) ? null : (byte[])row["startpoint"];
                // Only this method wraps a Multiple value containing a plus sign in parentheses,
                // so "2+3" becomes "(2+3)" while "4" stays "4"; the other loaders keep the raw
                // text.
                model.Multiple = row["Multiple"].ToString()
                    .Contains('+') ? string.Format("({0})", row["Multiple"].ToString()) : row["Multiple"].ToString();
                model.layers = new string[7];
                // Columns layer1 to layer7 fill indices 0 to 6, so the table must have all seven
                // columns.
                for (int i = 1; i <= model.layers.Length; i += 1)
                {   
                    model.layers[i - 1] = row["layer" + i].ToString();
                }
                // The sign is read only when the column exists; a null value falls back to
                // Sign.分标段1, otherwise the stored text goes to StaticHelper.GetSign.
                if (dt.Columns.Contains("Sign"))
                {
                    if ((row["sign"] == null || row["sign"] == DBNull.Value)) model.sign = Sign.分标段1;
                    else model.sign = StaticHelper.GetSign(string.Empty, row["sign"].ToString());
                }
                models.Add(model);
            }
            return models;
        }

        public List<ElectricalBasicModel> GetSetBySystemID(string SystemID)
        {
            DataTable dt = dal.GetSetBySystemID(SystemID);
            if (dt == null || dt.Rows.Count == 0) return new List<ElectricalBasicModel>();
            List<ElectricalBasicModel> models = new List<ElectricalBasicModel>();
            foreach (DataRow row in dt.Rows)
            {
                ElectricalBasicModel model = new ElectricalBasicModel();
                model.ID = row["ProjectID"].ToString();
                model.name = row["name"].ToString();
                // A missing or empty order id defaults to 1; otherwise the text is parsed as an
                // integer, so "3" gives 3 and non-numeric text throws.
                model.orderID = !(row["orderid"]!=null && !string.IsNullOrEmpty(row["orderid"].ToString() )) ? 1 : int.Parse(row["orderid"].ToString());
                model.layerHeight = row["layerHeight"].ToString();
                model.Retain = row["Retain"].ToString();
                model.startpoint = string.IsNullOrEmpty(row["startpoint"]
                    .ToString()) ? null : (byte[])row["startpoint"];
                model.Multiple = row["Multiple"].ToString();
                model.layers = new string[7];
                for (int i = 1; i <= model.layers.Length; i += 1)
                {
                    model.layers[i - 1] = row["layer" + i].ToString();
                }
                // Unlike startpoint, this value is tested directly against DBNull before the byte
                // array cast.
                model.Multiplelocation = row["Multiplelocation"] == null || row["Multiplelocation"] == DBNull.Value ? null : (byte[])row["Multiplelocation"];
                if (dt.Columns.Contains("Sign"))
                {
                    if ((row["sign"] == null || row["sign"] == DBNull.Value)) model.sign = Sign.分标段1;
                    else model.sign = StaticHelper.GetSign(string.Empty, row["sign"].ToString());
                }
                models.Add(model);
            }
            return models;
        }

        public ElectricalBasicModel GetModel(params string[] keys)
        {
            DataRow row = dal.GetModel(keys);
            // No matching row gives null here, not an empty model.
            if (row == null) return null;
            ElectricalBasicModel model = new ElectricalBasicModel();
            model.ID = row["ProjectID"].ToString();
            model.layerHeight = row["layerHeight"].ToString();
            model.Retain = row["Retain"].ToString();
            model.startpoint = string.IsNullOrEmpty(row["startpoint"].ToString()) ? null : (byte[])row["startpoint"];
            model.Multiple = row["Multiple"].ToString();
            model.layers = new string[7];
            for (int i = 1; i <= model.layers.Length; i += 1)
            {
                model.layers[i - 1] = row["layer" + i].ToString();
            }
            if (row.Table.Columns.Contains("Sign"))
            {
                if (row["sign"] == null || row["sign"] == DBNull.Value) model.sign = Sign.分标段1;
                else model.sign = StaticHelper.GetSign(string.Empty, row["sign"].ToString());
            }
            return model;
        }

        public List<string> GetSystemIDs(string[] keys)
        {
            // Collects one identifier per row from the systemid column, in table order; no rows
            // gives an empty list.
            DataTable dt = dal.GetSystemIDs(keys);
            if (dt != null && dt.Rows.Count != 0)
            {
                List<string> systemids = new List<string>();
                foreach (DataRow row in dt.Rows)
                {
                    systemids.Add(row["systemid"].ToString());
                }
                return systemids;
            }
            else return new List<string>();
        }
        Dictionary<string, Sign> dicupdateSigns;
    }
}
