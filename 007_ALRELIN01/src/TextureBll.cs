/*
 * Reads, saves and reorders decoration (texture) records for lighting systems by delegating to one
 * TextureDal and converting rows with StaticHelper. Lookups build named Parameter lists (system
 * name, texture type, name) for the data layer, while Save decides between update and insert by
 * ID. SaveTexture de-duplicates by name within a system before creating a copy under a fresh GUID.
 * ResetOrderID rebuilds models with consecutive order numbers that follow the caller's ID order,
 * and GetSprayTables bundles the spray-finish tables into one DataSet.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 装饰业务操作层
    /// </summary>
    public partial class TextureBll
    {
        #region 属性集合 - 私有
        /// <summary>
        /// 装饰数据库操作对象
        /// </summary>
        private TextureDal TextureDalobj = null;

        #endregion 

        public TextureBll()
        {
            TextureDalobj = new TextureDal();
        }

        #region 方法集合
        /// <summary>
        /// 拿 装饰集合（体系名称为空时全部）
        /// </summary>
        public List<TextureModel> GetSet(string systemname = null)
        {
            DataTable dt = TextureDalobj.GetSet(systemname);
            List<TextureModel> list = new List<TextureModel>();
            if (dt == null) return list;
            foreach (DataRow row in dt.Rows)
            {
                TextureModel model = StaticHelper.DataRowToTextureModel(row);
                if (model != null) list.Add(model);
            }
            return list;
        }

        /// <summary>
        /// 修改装饰名称
        /// </summary>
        public bool UpdateTextureNameByID(string id, string name)
        {
            return TextureDalobj.UpdateTextureNameByID(id, name);
        }
        /// <summary>
        /// 拿 装饰
        /// </summary>
        /// <param name="systemname">体系名称</param>
        /// <param name="texturetype">装饰类型</param>
        /// <param name="name">装饰项名称</param>
        /// <returns></returns>
        public TextureModel GetModel(string systemname, string texturetype, string name)
        {
            // Parameters narrow the lookup to one system, one decoration type and one item name.
            // The single matching row is then converted by StaticHelper.
            List<Parameter> list = new List<Parameter>();
            #region D.参数范围一
            list.Add(new Parameter("systemname", systemname));
            #endregion

            #region D.参数范围二
            list.Add(new Parameter("texturetype", texturetype));
            #endregion

            #region D.参数范围三
            list.Add(new Parameter("name", name));
            #endregion

            #region R.模型 返回范围一
            DataRow dataRow = TextureDalobj.GetModel(list.ToArray());
            TextureModel Model = StaticHelper.DataRowToTextureModel(dataRow);
            #endregion

            return Model;
        }
        /// <summary>
        /// 拿 装饰 
        /// </summary>
        /// <param name="systemname">体系名称</param>
        /// <param name="name">名称</param>
        /// <returns></returns>
        public TextureModel GetModel(string systemname,string name)
        {
            // Same lookup as the three-argument overload but without the texture type, so it
            // matches by system name and item name only.
            List<Parameter> list = new List<Parameter>();
            #region D.参数范围一
            list.Add(new Parameter("systemname", systemname));
            #endregion

            #region D.参数范围二
            list.Add(new Parameter("name", name));
            #endregion

            #region R.模型 返回范围一
            DataRow dataRow = TextureDalobj.GetModel(list.ToArray());
            TextureModel Model = StaticHelper.DataRowToTextureModel(dataRow);
            #endregion

            return  Model;
        }
        /// <summary>
		/// 保存 （如果有实例则更新，没有实例则新增）
		/// </summary>
		/// <param name="basemodel"></param>
		/// <returns></returns>
		public bool Save(BaseModel basemodel)
        {
            TextureDal dal = TextureDalobj;
            bool result;
            // Unlike SystemBll.Save, existence here is decided by the record ID alone.
            Parameter[] parameters = new Parameter[1];

            parameters[0] = new Parameter("id", basemodel.ID);

            bool exists;
            exists = dal.Exists(parameters);//是否有实例

            //如果有实例则更新，没有实例则新增
            if (exists)
            {
                result = TextureDalobj.Update(basemodel);
            }
            else
            {
                result = TextureDalobj.Insert(basemodel);
            }
            return result;

        }

        /// <summary>
        /// 装饰数据保存
        /// </summary>
        /// <param name="model">装饰数据</param>
        /// <returns></returns>
        public string SaveTexture(TextureModel model)
        {
            // Uses the decorations already stored for the model's system. A null result is treated
            // as an error and throws a bare Exception.
            var _allmodel = GetSet(model.systemName);
            if (_allmodel == null) throw new Exception();//该体系没有装饰，有问题
            // Matching is by name only, so a decoration with the same name in this system is
            // reused and its existing ID is returned without saving any changes from model.
            TextureModel _modelget = _allmodel.FirstOrDefault(a => a.name == model.name);
            if(_modelget!=null)return _modelget.ID;//找到了装饰
            // Only a copy is inserted, so the caller's model keeps its original ID and only the
            // returned string carries the new GUID.
            TextureModel textureModelnew = StaticHelper.CopyTextureModel(model);//没找到，新装饰类型
            textureModelnew.ID = Guid.NewGuid().ToString();//新装饰类型赋新ID
            TextureDalobj.Insert(textureModelnew);
            return textureModelnew.ID;
        }
        /// <summary>
        /// 装饰批量复制
        /// </summary>
        /// <param name="textureModels"></param>
        public void BulkCopyAll(List<TextureModel> textureModels)
        {
            // Passes the whole list to the data layer in one call. Renumbering, if needed, is done
            // separately through UpdateOrderID or ResetOrderID.
            this.TextureDalobj.BulkCopyAll(textureModels);
        }
        /// <summary>
		/// 排序序号修改：传需要修改排序序号的装饰数据
		/// </summary>
		/// <param name="items"></param>
		public void UpdateOrderID(params TextureModel[] items)
        {
            TextureDalobj.UpdateOrderID(items);
        }


        /// <summary>
        /// 根据装饰ids，拿装饰集合
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public List<TextureModel> GetSetbyTextureids(params string[] items)
        {
            // Rows that StaticHelper cannot turn into a model come back as null and are dropped,
            // so the result can be shorter than the number of rows. A null table yields an empty
            // list.
            var _getbackdata = TextureDalobj.GetSetbyTextureids(items);


            if (_getbackdata != null)
            {
                List<TextureModel> _wanttoback = new List<TextureModel>();

                TextureModel _newmode;
                foreach (DataRow item in _getbackdata.Rows)
                {
                    _newmode = StaticHelper.DataRowToTextureModel(item);
                    if (_newmode != null)
                        _wanttoback.Add(_newmode);
                }

                return _wanttoback;
            }
            return new List<TextureModel>();
        }


        /// <summary>
        /// 重新排序 - 排注意保存
        /// </summary>
        /// <param name="items"></param>
        public void ResetOrderID(params string[] items)
        {
            // Only the rows are fetched here. The new order comes from the position of each ID in
            // items, not from the order of the returned rows.
            var _getbackdata = TextureDalobj.GetSetbyTextureids(items);

            if (_getbackdata != null)
            {
                int _order = 1;//计数
                List<TextureModel> _wanttoback = new List<TextureModel>();
                TextureModel _newmode;
                // IDs with no matching row are skipped and do not use up a number: for items
                // ["b","x","a"] with no row for "x", b gets orderID 1 and a gets 2. A repeated ID
                // appears twice and gets two numbers.
                foreach (string id in items)
                {
                    // The stored ID is trimmed before comparison, but the incoming id is not, so
                    // callers must pass IDs without surrounding spaces.
                    var row = _getbackdata.AsEnumerable().FirstOrDefault(a => a["ID"].ToString().Trim() == id);
                    if (row == null) continue;

                    _newmode = new TextureModel();
                    _newmode.ID = row["ID"].ToString();
                    _newmode.ascriptionID = row["ascriptionID"].ToString();
                    _newmode.name = row["name"].ToString();
                    _newmode.textureType = row["textureType"].ToString();
                    _newmode.orderID = _order++;
                    _newmode.systemName = row["systemName"].ToString();
                    // typeorderid goes through int.Parse, so a null or non-numeric stored value
                    // throws FormatException and nothing is reordered.
                    _newmode.typeorderid = int.Parse(row["typeorderid"].ToString());
                    _newmode.Remark = "重新排序";


                    _wanttoback.Add(_newmode);
                }

                // All rebuilt models are sent in one call after the loop, so the data layer sees
                // the complete new numbering at once.
                TextureDalobj.ResetOrderID(_wanttoback);
            }

        }

        /// <summary>
        /// 获取喷涂的表数据
        /// </summary>
        /// <returns></returns>
        public DataSet GetSprayTables()
        {
            DataTable[] dataTable = TextureDalobj.GetSprayTables();
            DataSet dataSet = new DataSet();

            // DataSet.Tables.AddRange throws ArgumentException if a returned table already belongs
            // to another DataSet.
            dataSet.Tables.AddRange(dataTable);
            return dataSet;
        }
        #endregion

    }
}
