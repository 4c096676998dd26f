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
        string cmy;
        public string Key
        {
            set { cmy = value; }
        }

        bool cmz;
        public bool Default
        {
            get { return cmz; }
            set { cmz = value; }
        }

    }
}
