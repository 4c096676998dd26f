/*
 * Adds a file-details record through the data layer and logs any failure as a warning instead of
 * throwing.
 */
using System;
using System.Diagnostics;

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
                StaticHelper.eng(ex, "FileInfo表加字段", EventLogEntryType.Warning);
            }
        }
    }
}
