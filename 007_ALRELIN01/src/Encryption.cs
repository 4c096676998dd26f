/*
 * Encodes each character of a string as its character code times 21, joined by carriage returns,
 * and GetPwd multiplies each value by a fixed constant and reads the last six digits to recover
 * the character.
 */
using System;

namespace ALRELIN._0._1
{
    public class Encryption
    {
        /// <summary>
        /// GetPwd's constant is paired with this multiplier, so changing this value alone breaks
        /// decoding.
        /// </summary>
        private static readonly long mec =21L;

        /// <summary>
        /// 设置授权密码
        /// </summary>
        /// <param name="a">日期（8位）如：20140701</param>
        /// <returns>授权密码</returns>
        public static string SetPwd(string a)
        {
            string str = "";
            string pwd = a;


            for (int i = 0; i < pwd.Length; i++)
            {
                char t = pwd[i];
                int char_value = (int)t; //将字符转换为Ascll码
                // For example, '2' has code 50 and becomes "1050".
                string val = (char_value * mec).ToString();//根据算法获取加密后的值 Long 最大值 9,223,372,036,854,775,807
                str += val + "\r";
            }

            // Drops the separator left after the last value.
            return str.Trim('\r');
        }

        /// <summary>
        /// 解密授权密码
        /// </summary>
        /// <param name="a">授权密码</param>
        /// <returns>日期（8位）如：20140701</returns>
        public static string GetPwd(string a)
        {
            string[] vals = a.Split('\r');//拆分 long 值
            string result = "";
            foreach (var val in vals)
            {
                long v = long.Parse(val);
                long reV = 952380952381L;//获取反向值 Long 最大值 9,223,372,036,854,775,807
                long newV = v * reV;
                string s = newV.ToString();
                // The product's last six digits are the original character code.
                result += (char)int.Parse(s.Substring(s.Length - 6));
            }
            return result;
        }

    }
}
