/*
 * Loads all file records into a grid when the form opens and titles the window with the quota
 * standard stored in the dictionary entry 文件/定额类型, after which header sorting is switched off on
 * every column.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
	public partial class Frm_FileInfoHistory : Form
	{
		private IContainer components;

		private DataGridView dataGridView1;

		public Frm_FileInfoHistory()
		{
			InitializeComponent();
		}

		private void Frm_FileInfoHistory_Load(object sender, EventArgs e)
		{
			// Kept when the dictionary entry is missing or its converted value is null, which
			// gives the title 文件历史信息-13定额.
			string text = "13";
			DictionaryModel model = BllInstance.Dictionarybll.GetModel("文件", "定额类型");
			if (model != null)
			{
				object value = StaticHelper.BinaryDeserialize(model.value);
				if (value != null)
				{
					text = value.ToString();
				}
			}
			Text = $"文件历史信息-{text}定额";
			DataTable table = BllInstance.Fileinfobll.GetTable();
			dataGridView1.DataSource = table;
			IEnumerator enumerator = dataGridView1.Columns.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					((DataGridViewColumn)enumerator.Current).SortMode = DataGridViewColumnSortMode.NotSortable;
				}
			}
			finally
			{
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
		}
	}
}
