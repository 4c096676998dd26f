/*
 * Passes estimate summary record operations straight to a SummaryDal instance and holds no state
 * of its own beyond it. UpdateCalcs is the only method that reaches past the data layer, sending
 * one list of recalculated cell values to the water, electrical, low-voltage and lighting business
 * objects.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 本次概算操作，业务类
    /// </summary>
    public class SummaryBll
    {
        /// <summary>
        /// 数据访问层对象
        /// </summary>
        private SummaryDal _dal = new SummaryDal();
        /// <summary>
        /// 获取当前选择获取当前设计的数据集
        /// </summary>
        public DataTable GetSet()
        {
            return _dal.GetSet();
        }
        /// <summary>
        /// 全部记录，按表中顺序
        /// </summary>
        public List<SummaryModel> GetList()
        {
            DataTable dt = _dal.GetSet();
            List<SummaryModel> list = new List<SummaryModel>();
            if (dt == null) return list;
            foreach (DataRow row in dt.Rows)
            {
                Func<string, string> text = column => row[column] == DBNull.Value ? null : row[column].ToString();
                SummaryModel model = new SummaryModel();
                model.ID = text("ID");
                model.originalorderid = text("originalorderid");
                model.orderid = text("orderid");
                model.originalname = text("originalname");
                model.AddCalc(text("engineeringquantity"));
                model.code = text("code");
                model.summaryname = text("summaryname");
                model.summaryquantity = text("summaryquantity");
                model.price = text("price");
                model.reconciliationsquantity = text("reconciliationsquantity");
                model.reconciliationotherorderid = text("reconciliationotherorderid");
                model.reconciliationothername = text("reconciliationothername");
                model.AddBCalc(text("reconciliationothersquantity"));
                model.differencesquantity = text("differencesquantity");
                model.differencesquantitypercentage = text("differencesquantitypercentage");
                model.confirmationsquantity = text("confirmationsquantity");
                model.notsummaryname = text("notsummaryname");
                model.notsummaryquantity = text("notsummaryquantity");
                model.subsectionname1 = text("subsectionname1");
                model.subsectionquantity1 = text("subsectionquantity1");
                model.subsectionname2 = text("subsectionname2");
                model.subsectionquantity2 = text("subsectionquantity2");
                model.subsectionname3 = text("subsectionname3");
                model.subsectionquantity3 = text("subsectionquantity3");
                model.remark = text("remark");
                model.showmsg = text("showmsg");
                model.AddSystemid(text("systemids"));
                model.sign = row["sign"] == DBNull.Value ? null : StaticHelper.BinaryDeserialize((byte[])row["sign"]) as Sign?;
                model.systemtype = text("systemtype");
                model.datatype = text("datatype");
                if (!string.IsNullOrEmpty(text("datasourceids"))) model.AddDataSourceID(text("datasourceids").Split(','));
                list.Add(model);
            }
            return list;
        }

        /// <summary>
        /// 删除全部记录
        /// </summary>
        public void Clear()
        {
            _dal.Clear();
        }

        /// <summary>
        /// 删除重命名后不再对应的记录：键为系统ID（systemids），值为原始名称
        /// </summary>
        public void DeleteRenamedCorrespondences(Dictionary<string, List<string>> deletenamedic)
        {
            _dal.Updatepredefinedcorrespondencesql(deletenamedic);
        }

        /// <summary>
        /// 清除全部选定的编码
        /// </summary>
        public void CancelCorrespondences()
        {
            _dal.Cancelcorrespondencesql();
        }

        /// <summary>
        /// 按ID批量修改计算式（见 UpdateCalcs）
        /// </summary>
        public void UpdateCalcsByIDs(List<Tuple<string, string>> updatecalcs)
        {
            UpdateCalcs(updatecalcs);
        }

        /// <summary>
        /// 新增一条记录
        /// </summary>
        public void AddSummary(SummaryModel m)
        {
            _dal.AddSummary(m);
        }
        /// <summary>
        /// 修改一条记录
        /// </summary>
        public void UpdateSummary(SummaryModel m)
        {
            _dal.UpdateSummary(m);
        }
        /// <summary>
        /// 删除0-n条记录
        /// </summary>
        public void DeleteSummary(params string[] ids)
        {
            _dal.DeleteSummary(ids);
        }
        /// <summary>
        /// 删除对应专业不存在数据的附属记录
        /// </summary>
        /// <param name="specialtyName">项目专业类型</param>
        /// <param name="parentItemCode">如果是子目级需要传入父目级编码</param>
        /// <returns>true:删除 false:未删除</returns>
        public bool DeleteEmpty(string specialtyName,string parentItemCode = null)
        {
            // A null or empty parent code both pick the single-argument overload, so passing ""
            // behaves the same as leaving the argument out.
            if (string.IsNullOrEmpty(parentItemCode))
            {
                return _dal.DeleteEmpty(specialtyName);
            }
            else
            {
                return _dal.DeleteEmpty(specialtyName,parentItemCode);
            }
        }
        /// <summary>
        /// 删除没有对应专业的数据
        /// </summary>
        public void DeleteEmpty()
        {
            _dal.DeleteEmpty();
        }
        /// <summary>
        /// 判断是否存在概算数据
        /// </summary>
        /// <returns>返回bool类型，true 存在，false 不存在</returns>
        public Boolean ExistsData()
        {
            return _dal.ExistsData();
        }

        /// <summary>
        /// Each tuple is an item ID and its new cell value; the same list goes to all four modules
        /// in a fixed order, and the lighting module skips any ID it does not hold.
        /// </summary>
        internal void UpdateCalcs(List<Tuple<string, string>> updatecalcs)
        {
            BllInstance.Waterbll.UpdateCalcs(updatecalcs);
            BllInstance.Electricalbll.UpdateCalcs(updatecalcs);
            BllInstance.Weakcurrentbll.UpdateExtCalc(updatecalcs);
            BllInstance.Lampsbll.UpdateCalcs(updatecalcs);
        }
    }
}
