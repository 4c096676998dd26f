/*
 * Passes a key, value and xml string straight to the config data layer to save.
 */
namespace ALRELIN._0._1
{
    public class ConfigBll
    {
        ConfigDal dal = new ConfigDal();
        public void Save(string key,string value,string xml)
        {
            dal.Save(key, value, xml);
        }

        /// <summary>
        /// 配置值；没有该键时为空字符串
        /// </summary>
        public string GetValue(string key)
        {
            object value = dal.GetOnly(key);
            return value == null || value == System.DBNull.Value ? string.Empty : value.ToString();
        }
    }
}
