/*
 * Looks up one dictionary entry by type and key and copies its row into a model object, or returns
 * null when no row comes back.
 */
using System.Data;

namespace ALRELIN._0._1
{
    public class DictionaryBll
    {
        DictionaryDal dict = new DictionaryDal();
        /// <summary>
        /// 获取字典字段值
        /// </summary>
        /// <param name="key">字段名</param>
        /// <returns></returns>
        public DictionaryModel GetModel(string type,string key)
        {
            DataRow dr = dict.GetModel(type, key);
            if (dr != null)
            {
                DictionaryModel model = new DictionaryModel();
                model.type = dr["type"].ToString();
                model.key = dr["key"].ToString();
                // The value column is cast straight to a byte array, so a row whose value is null
                // or text throws InvalidCastException here.
                model.value = (byte[])dr["value"];
                model.remark = dr["remark"].ToString();
                return model;
            }
            return null;
        }

        /// <summary>
        /// 保存字典字段值（同一类型、键名只保留一条）
        /// </summary>
        public void Save(string type, string key, byte[] value, string remark = null)
        {
            dict.Save(type, key, value, remark);
        }

        public void Save(DictionaryModel model)
        {
            dict.Save(model.type, model.key, model.value, model.remark);
        }

        /// <summary>
        /// 删除字典字段
        /// </summary>
        public void Delete(string type, string key)
        {
            dict.DelValueBykey(type, key);
        }
    }
}
