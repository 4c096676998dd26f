/*
 * A plain record for one stored parameter: its name, its value as raw bytes and the time it was
 * created. No code here fills or reads it.
 */
using System;

namespace ALRELIN._0._1
{
    public class SettingModel
    {
        /// <summary>
        /// 参数名称
        /// </summary>
        public string name { set; get; }

        /// <summary>
        /// 数据
        /// </summary>
        public byte[] data { set; get; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime createdatetime { set; get; }
    }
}
