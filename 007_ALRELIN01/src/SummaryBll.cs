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
            BllInstance.Weakcurrentbll.UpdateCalcs(updatecalcs);
            BllInstance.Lampsbll.UpdateCalcs(updatecalcs);
        }
    }
}
