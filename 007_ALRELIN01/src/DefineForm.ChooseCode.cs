/*
 * Stores, per quotatype key, a list of four-string entries in ChooseCode.cczaconfig under the
 * Extension folder beside the executable. SetChooseCode reads the file through StaticHelper.BinaryDeserialize,
 * replaces the entry matched by ChooseCodeMatches and writes it back through StaticHelper.BinarySerialize. ClearChooseCode
 * drops the whole list for quotatype. SummaryIsEmpty checks the grid binding.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
	public partial class DefineForm: UserControl
	{
		private void SetChooseCode(string systemtype, string systemid, string name, string code)
		{
			string text = $"{Application.StartupPath}\\Extension\\ChooseCode.cczaconfig";
			// A missing file, or one whose content is not this dictionary type, leads to a new
			// empty dictionary, so the save below overwrites that file.
			Dictionary<string, List<string[]>> dictionary = null;
			if (File.Exists(text))
			{
				dictionary = (StaticHelper.BinaryDeserialize(File.ReadAllBytes(text)) as Dictionary<string, List<string[]>>);
			}
			if (dictionary == null)
			{
				dictionary = new Dictionary<string, List<string[]>>();
			}
			if (!dictionary.ContainsKey(quotatype))
			{
				dictionary.Add(quotatype, new List<string[]>());
			}
			// Only the first entry matching ChooseCodeMatches is removed, and the new entry goes at the end of
			// the list.
			string[] array = dictionary[quotatype].FirstOrDefault(entry => ChooseCodeMatches(entry, systemtype, systemid, name));
			if (array != null)
			{
				dictionary[quotatype].Remove(array);
			}
			dictionary[quotatype].Add(new string[4]
			{
				systemtype,
				systemid,
				name,
				code
			});
			File.WriteAllBytes(text, StaticHelper.BinarySerialize(dictionary));
		}

		private void ClearChooseCode()
		{
			string val = $"{Application.StartupPath}\\Extension\\ChooseCode.cczaconfig";
			Dictionary<string, List<string[]>> dictionary = new Dictionary<string, List<string[]>>();
			// With no file, the empty dictionary is still written, which creates the file.
			if (File.Exists(val))
			{
				object val2 = StaticHelper.BinaryDeserialize(File.ReadAllBytes(val));
				dictionary = (val2 as Dictionary<string, List<string[]>>);
			}
			// A file whose content is not this dictionary type is left unchanged.
			if (dictionary == null)
			{
				return;
			}
			if (dictionary.ContainsKey(quotatype))
			{
				dictionary.Remove(quotatype);
			}
			File.WriteAllBytes(val, StaticHelper.BinarySerialize(dictionary));
		}

		internal bool SummaryIsEmpty()
		{
			if (dgv_汇总表.DataSource != null)
			{
				BindingList<SummaryModel> bindingList = dgv_汇总表.DataSource as BindingList<SummaryModel>;
				// Returns true when nothing is bound, the source is not a
				// BindingList<SummaryModel>, or the bound list has no rows.
				return bindingList == null || bindingList.Count == 0;
			}
			return true;
		}
	}
}
