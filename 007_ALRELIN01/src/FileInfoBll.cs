/*
 * Adds a file-details record through the data layer and logs any failure as a warning instead of
 * throwing.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Linq;

namespace ALRELIN._0._1
{
    public class FileInfoBll
    {
        FileInfoDal fileinfodal;
        /// <summary>
        /// 初始化
        /// </summary>
        public FileInfoBll()
        {
            if (fileinfodal == null) fileinfodal = new FileInfoDal();
        }
        public void Add(FileInfoModel model)
        {
            try
            {
                fileinfodal.Add(model);
            }
            catch (Exception ex)
            {
                // The exception is swallowed after logging, so callers cannot tell whether the
                // record was added.
                StaticHelper.LogException(ex, "FileInfo表加字段", EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// 最后一次文件版本升级的记录；文件从未升级时为 null
        /// </summary>
        public FileInfoModel GetMode()
        {
            DataTable dt = fileinfodal.GetModel("文件版本升级");
            if (dt == null) return null;
            return Transfer.transfers.fromdatatabletomodellist<FileInfoModel>(dt).FirstOrDefault();
        }

        /// <summary>
        /// 文件访问记录（需要查看权限）
        /// </summary>
        public DataTable GetTable()
        {
            return fileinfodal.GetTable();
        }
    }
}
