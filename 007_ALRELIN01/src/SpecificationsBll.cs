/*
 * Wraps a specifications data layer, where each specification is keyed by its name plus a material
 * (texture) ID. It reads, saves, deletes and renames specifications, adds missing names in bulk,
 * and renumbers each material's specifications into display order before writing them back in
 * bulk. It also builds lookup lists of cabinet equipment specifications by category and of cabinet
 * work-item specification names. Every call goes through the dal field.
 */
using System.Collections.Generic;

using System.Linq;


using System.Data;

using System.Data.SQLite;

using CADLocation;


namespace ALRELIN._0._1
{
    /// <summary>
    /// SpecificationsModel的Bll类。
    /// </summary>
    public partial class SpecificationsBll
    {
        private SpecificationsDal dal;

        public SpecificationsBll()
        {
            dal = new SpecificationsDal();
        }

        /// <summary>
        /// 材质下的规格（不给材质时为全部）
        /// </summary>
        public List<SpecificationsModel> GetSet(params string[] textureids)
        {
            return ToModels(dal.GetSet(textureids));
        }

        /// <summary>
        /// 弱电智能化的规格，带材质名称
        /// </summary>
        public List<SpecificationsModel> GetWeakCurrentSet()
        {
            List<SpecificationsModel> list = ToModels(dal.GetWeakCurrentSet());
            List<TextureModel> textures = BllInstance.Texturebll.GetSet("弱电智能化");
            foreach (var model in list)
            {
                TextureModel texture = textures.FirstOrDefault(t => t.ID == model.TextureID);
                if (texture != null) model.texturename = texture.name;
            }
            return list;
        }

        /// <summary>
        /// 系统（名称）下的全部规格
        /// </summary>
        public List<SpecificationsModel> GetSpecificationBySystemName(string systemname)
        {
            return ToModels(dal.GetSpecificationBySystemName(systemname));
        }

        public void BulkCopy(List<SpecificationsModel> list)
        {
            dal.BulkCopy(list);
        }

        private static List<SpecificationsModel> ToModels(DataTable dataTable)
        {
            List<SpecificationsModel> specifications = new List<SpecificationsModel>();
            if (dataTable == null) return specifications;
            foreach (DataRow row in dataTable.Rows)
            {
                SpecificationsModel specification = new SpecificationsModel();
                specification.ID = row["ID"].ToString();
                specification.ascriptionID = row["ascriptionID"].ToString();
                specification.remark = row["remark"].ToString();
                specification.name = row["name"].ToString();
                specification.orderID = string.IsNullOrEmpty(row["orderID"].ToString()) ? default(int?) : System.Convert.ToInt32(row["orderID"]);
                specification.TextureID = row["TextureID"].ToString();
                specifications.Add(specification);
            }
            return specifications;
        }

        /// <summary>
        /// Parses the stored order value as an int. A null or empty value throws
        /// NullReferenceException, and non-numeric text makes int.Parse throw.
        /// </summary>
        public int GetOrderID(string name, string Texture)
        {
            object objID = dal.GetOrderID(name, Texture);
            if (objID == null || string.IsNullOrEmpty(objID.ToString()))
                throw new System.NullReferenceException();

            return int.Parse(objID.ToString());
        }

        public SpecificationsModel GetModel(string name, string Texture)
        {
            return dal.GetModel(name, Texture);
        }

        /// <summary>
        /// Looks for an existing row by name and TextureID, then updates it if found or inserts it
        /// otherwise. The model must be a SpecificationsModel: any other type casts to null and
        /// throws when TextureID is read.
        /// </summary>
        public void Save(BaseModel model)
        {
            BaseModel model1 = model;
            if (dal.Exists(new Parameter[]
            {
                new Parameter("name",model1.name),
                new Parameter("TextureID",(model as SpecificationsModel).TextureID)
            }))
                dal.Update(model);
            else
                dal.Insert(model);
        }

        /// <summary>
        /// Creates only the names missing from this material's current set, each with a new GUID
        /// and the remark "新规格", and bulk-writes only those. For example, if A exists and the names
        /// are A and B, only B is written and returned.
        /// </summary>
        public List<SpecificationsModel> Save(string textureID, params string[] names)
        {
            // A null set is treated as empty, so every given name counts as new.
            var models = GetSet(new[] { textureID }) ?? new List<SpecificationsModel>();
            SpecificationsModel pModel;
            var list = new List<SpecificationsModel>();
            foreach (var savespecificationname in names)
            {
                pModel = models.FirstOrDefault(a => a.name == savespecificationname);
                if (pModel == null)
                {
                    pModel = new SpecificationsModel();
                    pModel.ID = System.Guid.NewGuid().ToString();
                    pModel.name = savespecificationname;
                    pModel.TextureID = textureID;
                    pModel.remark = "新规格";
                    list.Add(pModel);
                }
            }
            dal.BulkCopy(list);
            return list;
        }
        /// <summary>
        /// Returns the ID of the specification with the same name under the same TextureID. If none
        /// exists, it gives the object returned by StaticHelper.CloneModel a fresh GUID and inserts it.
        /// Unlike the bulk Save, a null set throws here.
        /// </summary>
        public string SaveSpecificationsID(SpecificationsModel model)
        {
            var models = GetSet(new[] { model.TextureID });
            if (models == null)
                throw new System.Exception();
            var pModel = models.FirstOrDefault(a => a.name == model.name);
            if (pModel == null)
            {
                pModel = StaticHelper.CloneModel(model);
                pModel.ID = System.Guid.NewGuid().ToString();
                dal.Insert(pModel);
                return pModel.ID;
            }
            else
                return pModel.ID;
        }

        public bool Delete(string name, string Texture)
        {
            return dal.Delete(name, Texture);
        }

        public void BulkCopyAll(List<SpecificationsModel> list)
        {
            dal.BulkCopyAll(list);
        }

        /// <summary>
        /// Within each material group, names are ranked by func_OrderSpecifications and given
        /// orderID 1, 2, 3 and so on in that order. Numbering restarts at 1 for every material. A
        /// null argument or a null list does nothing.
        /// </summary>
        public void OrderByName(params string[] TextureIDs)
        {
            if (TextureIDs == null) return;
            List<SpecificationsModel> list = dal.GetListByTextureIDs(TextureIDs);
            if (list == null)
                return;
            foreach (var item2 in list.GroupBy(p => p.TextureID))
            {
                int temp = 1;
                var templist = item2.AsEnumerable().Select(s => s.name).ToList().func_OrderSpecifications();
                foreach (var temp2 in templist)
                {
                    // The lookup is by name, so the first model with a matching name receives the
                    // number.
                    SpecificationsModel amodel = item2.FirstOrDefault(orderspecificationsname => orderspecificationsname.name == temp2);
                    if (amodel == null) continue;
                    amodel.orderID = temp++;
                }
            }
            //排序完之后，把它放在数据库表里面
            list = list.OrderBy(aeg => aeg.orderID).ToList();
            dal.BulkCopy(list);


        }

        /// <summary>
        /// Element 0 comes from the first row's first column. Element 1 ends up holding the last
        /// row's second column, because the loop overwrites it on every row. A missing or empty
        /// table gives null.
        /// </summary>
        public string[] GetSystemNameAndOrderID(string FullCode)
        {
            var table = dal.GetSystemNameAndOrderID(FullCode);
            if (table == null || table.Rows.Count == 0) return null;
            string[] array = new string[2];
            array[0] = table.Rows[0][0].ToString();
            foreach (DataRow item in table.Rows)
            {
                array[1] = item[1].ToString();
            }
            return array;
        }
        public bool UpdateSpecificationName(string FullCode, string Name, string TextureID)
        {
            return dal.UpdateSpecificationName(FullCode, Name, TextureID);
        }

        public int? Insert(SpecificationsModel model)
        {
            return dal.Insert(model);
        }

        /// <summary>
        /// Keys are display categories. Each dal call passes a material name and optional name
        /// patterns with % wildcards, so plain and POE switches are split by their name prefix.
        /// </summary>
        public Dictionary<string, List<string[]>> GetSwitchboardSpecifications()
        {
            var list = new Dictionary<string, List<string[]>>();
            list.Add("机柜", dal.GetSwitchboardSpecifications("机柜"));
            list.Add("光纤配线架", dal.GetSwitchboardSpecifications("配线架", "%光纤配线架%", "%光纤终端盒%", "%光缆接续盒%"));
            list.Add("光纤收发器", dal.GetSwitchboardSpecifications("光纤收发器"));
            list.Add("交换机", dal.GetSwitchboardSpecifications("交换机", "交换机%"));
            list.Add("POE交换机", dal.GetSwitchboardSpecifications("交换机", "POE交换机%"));
            list.Add("网络配线架", dal.GetSwitchboardSpecifications("配线架", "%网络配线架%", "理线架%"));
            list.Add("语音配线架", dal.GetSwitchboardSpecifications("配线架", "%语音配线架%"));
            return list;
        }

        /// <summary>
        /// Gathers specification names from rows whose texturename is one of four fixed work types.
        /// Names come out in that type order and then in row order, without duplicates. Rows of
        /// other types are ignored, and a null table gives null.
        /// </summary>
        public string[] GetSwitchboardPositions()
        {
            var table = dal.GetSwitchboardPositions();
            if (table == null)
                return null;
            var array = new string[]
            {
            "光纤熔接",
            "光模块",
            "跳线",
            "链路测试"
            };
            var list = new List<string>();
            string str;
            foreach (string ordertypename in array)
            {
                var dataRows = table.AsEnumerable().Where(a => a["texturename"].ToString() == ordertypename);
                foreach (var dataRowPosition in dataRows)
                {
                    str = dataRowPosition["specificationname"].ToString();
                    if (!list.Contains(str))
                        list.Add(str);
                }
            }
            return list.ToArray();

        }
    }
}
