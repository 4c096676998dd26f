/*
 * Holds a keyword string together with a flag telling whether that keyword is a default one.
 */
namespace ALRELIN._0._1
{
    /// <summary>
    /// 关键词类
    /// </summary>
    public class ReKey
    {
        string _key;
        public string Key
        {
            set { _key = value; }
        }

        bool _default;
        public bool Default
        {
            get { return _default; }
            set { _default = value; }
        }

    }
}
