/*
 * A plain record that pairs a type and a key with a raw byte value and a free-text remark.
 */
namespace ALRELIN._0._1
{
    public class DictionaryModel
    {
        public string type { set; get; }

        public string key { set; get; }

        public byte[] value { set; get; }

        public string remark { set; get; }
    }
}
