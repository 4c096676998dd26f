/*
 * Extension helpers used across the program's forms. deserialize turns bytes back into an object,
 * and AddHistories and RemoveHistories use it to read a recent-files dictionary stored at the
 * ExtensionEnum.历史打开文件记录 path, edit it, and write it back with toBinary. Eval rounds every number
 * inside a formula string without computing the formula. ToSign, AddSign and Include combine,
 * strip and test Sign flags. AddCaching and GetCaching share one process-wide MemoryCache.Default
 * store keyed by string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace  ALRELIN._0._1
{
    /// <summary>
    /// 静态类扩展方法
    /// </summary>
    static partial class StaticHelper
    {
        /// <summary>
        /// 将字节数组反序列化为对象
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        public static object deserialize(this byte[] a)
        {
            object result = null;
            // Returns null for a null array, an array shorter than 256 bytes, or any
            // deserialization exception. The exception message only goes to the console, so
            // callers must treat null as "nothing usable".
            if (a == null || a.Length < 256) return null;
            using (var ms = new MemoryStream(a))
            {
                try
                {
                    var bf = new BinaryFormatter();
                    result = bf.Deserialize(ms);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }
            return result;

        }

        /// <summary>
        /// 将数据行转换为纹理模型
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        public static TextureModel toModel(this System.Data.DataRow a)
        {
            if (a == null) return null;
            // The orderID and typeorderid columns are unboxed straight to int, so they must hold
            // boxed Int32 values; DBNull or another numeric type there throws
            // InvalidCastException. The string columns use ToString, so DBNull becomes an empty
            // string.
            return new TextureModel()
            {
                ID = a["ID"].ToString(),
                name = a["name"].ToString(),
                orderID = (int)a["orderID"],
                systemName = a["systemName"].ToString(),
                textureType = a["texturetype"].ToString(),
                typeorderid = (int)a["typeorderid"]
            };
        }

        public static void toJSON(this List<SummaryModel> a)
        {

        }


        /// <summary>
        /// 设置窗口图标
        /// </summary>
        /// <param name="a"></param>
        public static void SetIcon(this Form a)
        {
            a.Icon = Properties.Resources.thisicon;
            return;
        }

        /// <summary>
        /// 将信息复制到粘贴板
        /// </summary>
        /// <param name="a">object data</param>
        /// <param name="showErr"></param>
        public static void Copyed(this object a, bool showErr = true)
        {
            // With showErr false, only the text form from a.ToString() is copied, through
            // CopyedText, and nothing else below runs.
            if (showErr == false)
            {
                CopyedText(a.ToString());
                return;
            }
            // Processes pending window messages before touching the clipboard.
            System.Windows.Forms.Application.DoEvents();
            try
            {
                // Copying the one-item object list into an Array[] succeeds only when a is itself
                // an array, which then becomes the clipboard object. For any other value the copy
                // throws, and the catch puts a itself on the clipboard.
                var list = new List<object>() { a };
                var arr = new Array[1];
                list.CopyTo(arr);
                Clipboard.SetDataObject(arr.FirstOrDefault());
            }
            catch (Exception)
            {
                Clipboard.SetDataObject(a);
            }

        }

        /// <summary>
        /// 将字符串中公式转换为计算结果
        /// </summary>
        /// <param name="expression">比如数据库中的表达式，不要公式</param>
        /// <param name="decPoint">保留点后几位</param>
        /// <returns></returns>
        public static string Eval(this string expression, int decPoint = 2)
        {
            // Rounds the numbers in the formula but never evaluates it; leading and trailing '+'
            // are dropped first.
            expression = expression.Trim('+');
            // Matches unsigned numbers without leading or trailing zeros, such as "12", "1.25" or
            // "0.5".
            var re = new Regex(@"([1-9]\d*(\.\d*[1-9])?)|(0\.\d*[1-9])");
            var ms = re.Matches(expression);
            var list = new List<string>();
            foreach (Match m in ms) list.Add(m.Value);
            re = new Regex(Regex.Escape(expression));
            Dictionary<string, string> dic = new Dictionary<string, string>();
            // Longest numbers are handled first, so that replacing "3" cannot corrupt the "3"
            // inside an unprocessed "13".
            foreach (var b in list.OrderByDescending(btn => btn.Length))
            {

                // With decPoint 2, "1.2345" becomes "1.23" and "3" becomes "3.00"; decPoint 0
                // rounds to a whole number.
                var tpl = float.Parse(b).ToString(decPoint > 0 ? "0." + new string('0', decPoint) : "0");
                var key = Guid.NewGuid().ToString();
                // Each number is first swapped for a GUID whose digits and dashes are turned into
                // letters. The placeholder holds no digits, so later Replace calls for shorter
                // numbers cannot change it.
                key = key.Replace("-", "A").Replace("0", "B").Replace("1", "C").Replace("2", "D").Replace("3", "E").Replace("4", "F").Replace("5", "G").Replace("6", "H").Replace("7", "I").Replace("8", "J").Replace("9", "K");
                expression = expression.Replace(b, key.ToString());
                // Strips trailing zeros, then a bare point: "3.00" becomes "3" and "1.50" becomes
                // "1.5".
                if (tpl.Contains('.')) tpl = tpl.TrimEnd('0');
                if (tpl.LastOrDefault() == '.') tpl = tpl.TrimEnd('.');
                dic.Add(key.ToString(), tpl);

            }
            // Placeholders are swapped back for their rounded text only after every number has
            // been replaced. For "1.2345+3" with decPoint 2 the result is "1.23+3".
            foreach (var x in dic)
            {
                String val = x.Value;
                if (x.Value.Contains('.'))
                {
                    val = val.TrimEnd('0');
                }
                expression = expression.Replace(x.Key, x.Value);
            }

            // Builds the zero pattern for decPoint places, e.g. "0.00" for 2. Its TrimStart form
            // ".00" is then deleted from the whole expression.
            var zero = "0";
            if ((decPoint > 0))
                zero = "0.";
            for (int i = 0; i < decPoint; i++)
                zero = zero + "0";
            if (decPoint > 0)
                expression = expression.Replace(zero.TrimStart('0'), null);
            return expression;
        }

        /// <summary>
        /// 添加历史打开记录
        /// </summary>
        /// <param name="a"></param>
        public static void AddHistories(this FileInfo a)
        {
            // Shared history file; keys are insertion counters, so a larger key means a more
            // recently opened file.
            var path = ExtensionEnum.历史打开文件记录.ToPath();
            Dictionary<int, FileInfo> dic = new Dictionary<int, FileInfo>();
            if (!System.IO.File.Exists(path))
            {
            }
            else
            {
                byte[] bts = System.IO.File.ReadAllBytes(path);
                var dicObj = bts.deserialize();
                // An unreadable or wrongly typed file falls back to an empty dictionary.
                if (dicObj != null) dic = dicObj as Dictionary<int, FileInfo> ?? new Dictionary<int, FileInfo>();
            }
            // FirstOrDefault yields key 0 when the path is absent. Keys start at 1, so 0 means
            // "not present". An existing entry is removed so that reopening a file moves it to the
            // newest position.
            KeyValuePair<int, FileInfo> tempx = dic.FirstOrDefault(tpl => tpl.Value.FullName == a.FullName);
            if (tempx.Key != 0)
                dic.Remove(tempx.Key);

            // New key is the current maximum plus one, or 1 for an empty dictionary.
            int key = 0;
            if (dic.Count > 0)
                key = dic.Max(y => y.Key);
            key += 1;
            dic.Add(key, a);
            // Keeps at most 20 entries by dropping the smallest, i.e. oldest, keys. Keys 1..20
            // plus a new file give key 21, and key 1 is removed.
            while (dic.Count > 20)
            {
                dic.Remove(dic.Keys.Min());
            }
            System.IO.File.WriteAllBytes(path, dic.toBinary());
        }


        /// <summary>
        /// 删除当前文件的历史打开记录
        /// </summary>
        /// <param name="a"></param>
        public static void RemoveHistories(this FileInfo a)
        {
            var path = ExtensionEnum.历史打开文件记录.ToPath();
            Dictionary<int, FileInfo> dic = new Dictionary<int, FileInfo>();
            if (System.IO.File.Exists(path))
            {
                byte[] bts = System.IO.File.ReadAllBytes(path);
                var dicObj = bts.deserialize();
                // The file is read the same way as in AddHistories and rewritten without the
                // matching entry; a missing file produces an empty dictionary on disk.
                if (dicObj != null) dic = dicObj as Dictionary<int, FileInfo>;
            }
            KeyValuePair<int, FileInfo> tempx = dic.FirstOrDefault(p => p.Value.FullName == a.FullName);
            if (tempx.Key != 0)
                dic.Remove(tempx.Key);

            System.IO.File.WriteAllBytes(path, dic.toBinary());
        }

        /// <summary>
        /// 将文字格式化并且返回类型。可以支持多个类型格式
        /// </summary>
        /// <param name="a"></param>
        /// <param name="hc"></param>
        /// <returns></returns>
        public static Sign ToSign(this string a, Sign? hc)
        {
            Sign result;
            // Enum.TryParse accepts a single name or comma-separated names, which are ORed
            // together. On failure result stays the zero value.
            Enum.TryParse(a, out result);
            // Returns at once when the text already equals a non-Default hc.
            if (result == (hc ?? Sign.Default) && (hc ?? Sign.Default) != Sign.Default) return result;
            Sign sign = Sign.Default;
            if (hc != null) sign = hc ?? Sign.Default;
            // (x | F) == x tests that every bit of F is set, and XOR then clears those bits. Here
            // it removes 需重新刷新 before hc is applied.
            if ((result | Sign.需重新刷新) == result)
            {
                result = result ^ Sign.需重新刷新;
            }
            // A null hc matches no case and goes to default, where sign is Sign.Default.
            switch (hc)
            {
                // Default discards every parsed flag and yields only 分标段1.
                case Sign.Default:
                    result = Sign.分标段1;
                    break;
                // 此项不计 replaces the whole value with hc itself.
                case Sign.此项不计:
                    result = sign;
                    break;
                case Sign.取消此项不计:
                    if ((result | Sign.此项不计) == result) result = result ^ Sign.此项不计;
                    if ((result | Sign.取消此项不计) == result) result = result ^ Sign.取消此项不计;
                    if ((result | Sign.不计开槽) == result) result = result ^ Sign.不计开槽;
                    // If no 分标段 flag remains after the clearing, 分标段1 is added. For example, 此项不计
                    // alone becomes 分标段1.
                    if ((result | Sign.分标段1) != result && (result | Sign.分标段2) != result && (result | Sign.分标段3) != result) result = result | Sign.分标段1;
                    break;
                case Sign.只计配管:
                    // Passes result through ToSign with the cancel values first, then ORs in the
                    // requested flag.
                    result = result.ToSign(Sign.取消此项不计).ToSign(Sign.取消只计配管和配线) | sign;
                    break;
                case Sign.只计配线:
                    result = result.ToSign(Sign.取消此项不计).ToSign(Sign.取消只计配管和配线) | sign;
                    break;
                case Sign.取消只计配管和配线:
                    if ((result | Sign.只计配管) == result) result = result ^ Sign.只计配管;
                    if ((result | Sign.只计配线) == result) result = result ^ Sign.只计配线;
                    if ((result | Sign.取消只计配管和配线) == result) result = result ^ Sign.取消只计配管和配线;
                    break;
                // Runs the cancel steps, clears 不计开槽 if it is set, and adds the chosen slotting
                // flag.
                case Sign.全开槽:
                    result = result.ToSign(Sign.取消此项不计).ToSign(Sign.不计开槽);
                    if ((result | Sign.不计开槽) == result) result = result ^ Sign.不计开槽;
                    result = result | sign;
                    break;
                case Sign.半开槽:
                    result = result.ToSign(Sign.取消此项不计).ToSign(Sign.不计开槽);
                    if ((result | Sign.不计开槽) == result) result = result ^ Sign.不计开槽;
                    result = result | sign;
                    break;
                case Sign.不计开槽:
                    if ((result | Sign.全开槽) == result) result = result ^ Sign.全开槽;
                    if ((result | Sign.半开槽) == result) result = result ^ Sign.半开槽;
                    break;
                case Sign.分标段1:
                    // Same pattern for the three 分标段 values: cancel, then OR in hc.
                    result = result.ToSign(Sign.取消此项不计).ToSign(Sign.取消分标段) | sign;
                    break;
                case Sign.分标段2:
                case Sign.分标段3:
                    result = result.ToSign(Sign.取消此项不计).ToSign(Sign.取消分标段) | sign;
                    break;
                case Sign.取消分标段:
                    if ((result | Sign.分标段1) == result) result = result ^ Sign.分标段1;
                    if ((result | Sign.分标段2) == result) result = result ^ Sign.分标段2;
                    if ((result | Sign.分标段3) == result) result = result ^ Sign.分标段3;
                    if ((result | Sign.取消分标段) == result) result = result ^ Sign.取消分标段;
                    break;
                case Sign.需重新刷新:
                    result = result | Sign.需重新刷新;
                    break;
                // Any other hc applies each element of sign.TransitionSign() through ToSign in
                // order.
                default:
                    {
                        Sign[] arr = sign.TransitionSign();
                        foreach (var item in arr)
                            result = result.ToSign(item);
                        break;
                    }
            }
            return result;

        }

        /// <summary>
        /// 添加分标段标记，并且返回
        /// </summary>
        /// <param name="a"></param>
        /// <param name="hc">要添加的分标段</param>
        /// <returns></returns>
        public static Sign AddSign(this Sign a, Sign hc)
        {
            // Throws when a.TransitionSign() returns any element, before hc is checked.
            Sign[] arr = a.TransitionSign();
            if (arr.Length > 0)
            {
                throw new Exception((hc).ToString() + @" 不支持该操作！");
            }
            // Only 分标段1, 分标段2 and 分标段3 are accepted; anything else throws. An accepted value is
            // ORed into a.
            switch (hc)
            {
                case Sign.分标段1:
                case Sign.分标段2:
                case Sign.分标段3:
                    break;
                default:
                    throw new Exception(@"该方法只支持设置分标段");
            }
            Sign result = a | hc;
            return result;
        }

        /// <summary>
        /// 判断底部当前项目是否包含某个属性
        /// </summary>
        /// <param name="a">当前属性值</param>
        /// <param name="hc">需要判断的属性值</param>
        /// <returns></returns>
        public static bool Include(this Sign a, Sign hc)
        {
            Sign temx;
            // Returns true only when some element of a.TransitionSign() equals hc exactly.
            foreach (var item in a.TransitionSign())
            {
                temx = item;
                if (temx == hc)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 添加一个缓存
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        public static void AddCaching(string a, object b)
        {
            // MemoryCache.Set replaces any existing entry under the same key.
            var cacheItem = new System.Runtime.Caching.CacheItem(a, b);
            var cacheItemPolicy = new System.Runtime.Caching.CacheItemPolicy();
            //to never expire   
            cacheItemPolicy.AbsoluteExpiration = DateTimeOffset.MaxValue;
            // TimeSpan.Zero is the no-sliding-expiration value. At Default priority the entry can
            // still be evicted under memory pressure.
            cacheItemPolicy.SlidingExpiration = TimeSpan.Zero;
            cacheItemPolicy.Priority = System.Runtime.Caching.CacheItemPriority.Default;
            System.Runtime.Caching.MemoryCache.Default.Set(cacheItem, cacheItemPolicy);
        }
        /// <summary>
        /// 获取缓存对象
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        public static object GetCaching(string a)
        {
            // A missing key returns null, so a stored null and an absent entry look the same to
            // callers.
            if (!System.Runtime.Caching.MemoryCache.Default.Contains(a))
                return null;
            return System.Runtime.Caching.MemoryCache.Default[a];
        }
    }
}
