/*
 * Reads every floor-division row from the data layer into models, keeping all fields as strings,
 * and hands a list of models back to the data layer for bulk writing. The constructor builds the
 * data-access object once per instance, and both methods depend on it.
 */
using System.Collections.Generic;
using System.Data;

namespace ALRELIN._0._1
{
    public class DivisionFloorBll
    {
        DivisionFloorDal dal;
        public DivisionFloorBll()
        {
            // dal is always null at this point, so each instance gets a new DivisionFloorDal.
            if (dal == null) dal = new DivisionFloorDal();
        }
        /// <summary>
        /// 获取数据库所有数据
        /// </summary>
        /// <returns></returns>
        public List<DivisionFloorModel> GetList()
        {
            DataTable dt = dal.GetTable();
            // A null table gives an empty list rather than null, so callers can loop over the
            // result without a check.
            if (dt == null) return new List<DivisionFloorModel>();
            List<DivisionFloorModel> result = new List<DivisionFloorModel>();
            foreach (DataRow item in dt.Rows)
            {
                DivisionFloorModel model = new DivisionFloorModel();
                // ToString turns a DBNull column into an empty string, so missing values arrive as
                // "" and not as null.
                model.ID = item["ID"].ToString();
                model.name = item["name"].ToString();
                model.layerheight = item["layerheight"].ToString();
                model.bottomlevation = item["bottomlevation"].ToString();
                model.samenumberoflayers = item["samenumberoflayers"].ToString();
                model.divisionscope = item["divisionscope"].ToString();
                model.areaofibuilding = item["areaofibuilding"].ToString();
                model.remark = item["remark"].ToString();
                model.Handles = item["Handles"].ToString();
                result.Add(model);
            }
            return result;
        }
        /// <summary>
        /// 把数据写入数据库
        /// </summary>
        public void BulkCopy(List<DivisionFloorModel> list)
        {
            // The list goes to the data layer as is, with no checking or conversion here.
            dal.BulkCopy(list);
        }
    }
}
