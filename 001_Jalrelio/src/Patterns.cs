/*
 * Integer helpers for greatest common divisor and least common multiple, and a parser that turns
 * command-line arguments into a case-insensitive name-to-value dictionary.
 */
using System;

using System.Collections.Specialized;
using System.Text.RegularExpressions;

namespace Jalrelio {
    #region NT规则
	public static class NT {        
        public static int LCM(int val1, int val2) {//最小公倍数
            // Dividing by the GCD before multiplying keeps the intermediate value small: LCM(4, 6)
            // is 4 / 2 * 6 = 12.
            if (val1 == 0 && val2 == 0) return 0;
            return val1 / NT.GCD(val1, val2) * val2;
        }
        public static int GCD(int val1, int val2) {
            int remainder;
            int powerOf2 = 0;
            if (val1 == 0)return val2;
            if (val2 == 0)return val1; 
            // "Solid binary GCD algorithm": extracts common powers of 2 up front
            while ((((val1 | val2) & 1) == 0)) { 
                val1 >>= 1; val2 >>= 1; powerOf2++; 
            } 
            // reduce x to an odd number
            while ((val1 & 1) == 0)val1 >>= 1; 
            do { 
                while ((val2 & 1) == 0)val2 >>= 1; 
                remainder = val2; 
                val2 = val1 > val2 ? (val1 - val2) : (val2 - val1); 
                val1 = remainder; 
            } while (val2 != 0);
            // Restores the shared powers of two removed at the start: GCD(12, 18) halves to 6 and
            // 9 with one shift, the loop reaches 3, and 3 << 1 gives 6.
            return val1 << powerOf2;
        }
	}
    #endregion

    #region 参数类
	/// <summary>
	/// 命令行参数
	/// 
	/// 1、/param1 arg1001 /param2 arg1002
	/// 2、-param1 arg1001 -param2 arg1002
	/// 3、param1:arg1001 param2:arg1002；param1:arg1001 arg1002；
	/// </summary>
	public sealed class Arguments {
		/// <summary>
		/// Returns null for a name never given, and names match regardless of case because
		/// StringDictionary stores keys in lower case.
		/// </summary>
		public string this[string param] { get { return this.parameters[param]; } }

		public bool IsEmpty { get { return this.parameters.Count == 0; } }

		private readonly StringDictionary parameters = new StringDictionary();

		public Arguments(string[] args) {
			if (args == null || args.Length == 0) { return; }

			var regSplit = new Regex(@"^-{1,2}|^/|=|:", RegexOptions.IgnoreCase | RegexOptions.Compiled);
			var regRemoveQuote = new Regex("^['\"]?(.*?)['\"]?$", RegexOptions.IgnoreCase | RegexOptions.Compiled);

			string param = null;
			string[] parts;
			foreach (string arg in args) {
				// Splits on a leading one or two dashes or a slash, and on '=' or ':', into at
				// most three parts; '/a' gives an empty part and 'a', while '--c=1' gives an empty
				// part, 'c' and '1'.
				parts = regSplit.Split(arg, 3);
				switch (parts.Length) {
					case 0: break;
					case 1:
						if (param != null) {
							if (!this.parameters.ContainsKey(param)) {
								// A bare word is the value of the pending name, with surrounding
								// quotes stripped; the first value given for a name wins.
								parts[0] = regRemoveQuote.Replace(parts[0], "$1");
								this.parameters.Add(param, parts[0]);
							}
							param = null;
						}
						break;
					case 2:
						// A name followed by another name, or left at the end, is stored as
						// "true", so /a x -b --c=1 yields a=x, b=true, c=1.
						if (param != null && !this.parameters.ContainsKey(param)) { this.parameters.Add(param, "true"); }
						param = parts[1];
						if (parts[0].Length != 0) {
							// name:value without a leading dash or slash
							param = parts[0];
							if (!this.parameters.ContainsKey(param)) {
								this.parameters.Add(param, regRemoveQuote.Replace(parts[1], "$1"));
							}
							param = null;
						}
						break;
					case 3:
						if (param != null && !this.parameters.ContainsKey(param)) { this.parameters.Add(param, "true"); }

						param = parts[1];
						if (!this.parameters.ContainsKey(param)) {
							parts[2] = regRemoveQuote.Replace(parts[2], "$1");
							this.parameters.Add(param, parts[2]);
						}
						param = null;
						break;
				}
			}
			if (param != null && !this.parameters.ContainsKey(param)) { this.parameters.Add(param, "true"); }
		}

		public bool Exists(string arg) { return this.parameters.ContainsKey(arg); }
	}
    #endregion
}
