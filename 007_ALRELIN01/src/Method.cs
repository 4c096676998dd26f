/*
 * Text helper of the F3 extraction callback (KHook): the extracted quantities go into the
 * calculation form's edit box and the clipboard as the formula text they already are.
 */
namespace ALRELIN._0._1
{
    public static class Method
    {
        /// <summary>
        /// 提取的工程量文本，按原样作为计算式
        /// </summary>
        public static string tofullHex(string text)
        {
            return text;
        }
    }
}
