/*
 * Stores values under a key after passing them through StaticHelper.BinarySerialize, and reads them back by
 * key through StaticHelper.BinaryDeserialize.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;


namespace ALRELIN._0._1
{
    public class SettingBll
    {
        SettingDal dal = null;
        public SettingBll()
        {
            dal = new SettingDal();
        }

        public object GetDataByName(string key)
        {
            object obj = dal.GetOnly(key);
            if (obj == null) return null;

            byte[] bytes = obj as byte[];
            // Only a byte array is passed to BinaryDeserialize. Any other stored type gives null, the same as a
            // missing key.
            if (bytes != null) obj = StaticHelper.BinaryDeserialize(bytes); else obj = null;

            return obj;
        }
        public void Save(string key, object value)
        {
            dal.Save(key, StaticHelper.BinarySerialize(value));
        }
    }
}
