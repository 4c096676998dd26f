/*
 * Collects the settings for a new project file and hands them back through the dialog result. On
 * load the form restores the last folder and name from app settings and selects the first quota
 * standard, which sets the quota code that is later passed to the trade chooser. Create builds the
 * .ccza path, asks before overwriting an existing file, saves the folder and name for next time,
 * and only then returns OK. The caller reads FileName and selectedsystems afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
	public class Frm_NewFile : Form
	{
		public List<SystemModel> selectedsystems;

		private IContainer components;

		private Label label1;

		private TextBox txt_filepath;

		private Button bt_ChooseFilePath;

		private TextBox txt_filename;

		private Label label2;

		private Button bt_ChooseSystem;

		private TextBox txt_System;

		private Label label3;

		private Label label4;

		private ComboBox com_quotatype;

		private ButtonEx bt_CreateFile;

		private Button bt_Cancel;

		private string _quotatype;

		private string _fileName;

		public string quotatype
		{
			get
			{
				return _quotatype;
			}
			set
			{
				_quotatype = value;
			}
		}

		public string FileName
		{
			get
			{
				return _fileName;
			}
			set
			{
				_fileName = value;
			}
		}

		[DllImport("ole32.dll")]
		private static extern int CoRegisterMessageFilter(IMessageFilter lpMessageFilter, out IMessageFilter lplpMessageFilter);

		public Frm_NewFile()
		{
			InitializeComponent();
		}

		private void Frm_NewFile_Load(object sender, EventArgs e)
		{
			string s = "filepath";
			string text = Helper.ReadConfig(s);
			string text2 = text;
			// Falls back to the desktop when no folder is saved or the saved folder no longer
			// exists.
			if (string.IsNullOrEmpty(text2) || !Directory.Exists(text))
			{
				txt_filepath.Text = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
			}
			else
			{
				txt_filepath.Text = text;
			}
			txt_filename.Text = Helper.ReadConfig("lastfilename");
			// Moving from no selection to index 0 raises SelectedIndexChanged, so _quotatype
			// becomes 18 before the trade chooser can open.
			com_quotatype.SelectedIndex = 0;
			MinimumSize = (MaximumSize = Size);
			MaximizeBox = (MinimizeBox = false);
		}

		private void bt_ChooseFilePath_Click(object sender, EventArgs e)
		{
			FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
			if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
			{
				txt_filepath.Text = folderBrowserDialog.SelectedPath;
			}
		}

		private void bt_CreateFile_Click(object sender, EventArgs e)
		{
			// The button's own Cancel result is applied before this handler runs. Resetting it to
			// None keeps the dialog open when the user declines to overwrite, and only the last
			// line closes it with OK.
			base.DialogResult = DialogResult.None;
			string text = txt_filepath.Text;
			// For example, folder C:\Work and name A give C:\Work\A.ccza.
			FileName = Path.Combine(text, txt_filename.Text + ".ccza");
			if (new FileInfo(FileName).Exists)
			{
				if (MessageBox.Show($"检测所有{FileName} 已存在。\n是否替换它吗？", "确认另存为", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
				{
					return;
				}
			}
			Helper.UpdateConfig("filepath", txt_filepath.Text);
			Helper.UpdateConfig("lastfilename", txt_filename.Text);
			base.DialogResult = DialogResult.OK;
		}

		private void bt_ChooseSystem_Click(object sender, EventArgs e)
		{
			// If the chooser is cancelled, selectedsystems and the text box keep their previous
			// values.
			Frm_ChooseAllBigSystem frm_ChooseAllBigSystem = new Frm_ChooseAllBigSystem(_quotatype);
			if (frm_ChooseAllBigSystem.ShowDialog() == DialogResult.OK)
			{
				selectedsystems = frm_ChooseAllBigSystem.selectedsystems;
				txt_System.Text = string.Join(",", from systemmodel in selectedsystems
					select systemmodel.name);
			}
		}

		public int HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo)
		{
			return 0;
		}

		public int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType)
		{
			return 1;
		}

		public int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType)
		{
			// In COM message-filter terms, 1000 asks for a rejected call to be retried after 1000
			// ms.
			int result = 1000;
			return result;
		}

		private void com_quotatype_SelectedIndexChanged(object sender, EventArgs e)
		{
			switch (com_quotatype.SelectedIndex)
			{
			// The indexes follow the item order set in InitializeComponent: 0 is the 2018 standard
			// with code 18, and 1 is the 2013 standard with code 13.
			case 0:
				_quotatype = "18";
				break;
			case 1:
				_quotatype = "13";
				break;
			default:
				NoticeBox.ShowBox("未知的定额类型！", null);
				break;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			label1 = new Label();
			txt_filepath = new TextBox();
			bt_ChooseFilePath = new Button();
			txt_filename = new TextBox();
			label2 = new Label();
			bt_ChooseSystem = new Button();
			txt_System = new TextBox();
			label3 = new Label();
			label4 = new Label();
			com_quotatype = new ComboBox();
			bt_Cancel = new Button();
			bt_CreateFile = new ButtonEx();
			SuspendLayout();
			label1.AutoSize = true;
			label1.Location = new Point(12, 16);
			label1.Name = "label1";
			label1.Size = new Size(53, 12);
			label1.TabIndex = 0;
			label1.Text = "工程路径";
			txt_filepath.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
			txt_filepath.Location = new Point(69, 13);
			txt_filepath.Name = "txt_filepath";
			txt_filepath.ReadOnly = true;
			txt_filepath.Size = new Size(312, 21);
			txt_filepath.TabIndex = 1;
			bt_ChooseFilePath.Location = new Point(381, 12);
			bt_ChooseFilePath.Name = "bt_ChooseFilePath";
			bt_ChooseFilePath.Size = new Size(56, 23);
			bt_ChooseFilePath.TabIndex = 2;
			bt_ChooseFilePath.Text = "浏览...";
			bt_ChooseFilePath.UseVisualStyleBackColor = true;
			bt_ChooseFilePath.Click += bt_ChooseFilePath_Click;
			txt_filename.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
			txt_filename.Location = new Point(69, 42);
			txt_filename.Name = "txt_filename";
			txt_filename.Size = new Size(368, 21);
			txt_filename.TabIndex = 4;
			label2.AutoSize = true;
			label2.Location = new Point(12, 45);
			label2.Name = "label2";
			label2.Size = new Size(53, 12);
			label2.TabIndex = 3;
			label2.Text = "工程名称";
			bt_ChooseSystem.Location = new Point(381, 68);
			bt_ChooseSystem.Name = "bt_ChooseSystem";
			bt_ChooseSystem.Size = new Size(56, 23);
			bt_ChooseSystem.TabIndex = 7;
			bt_ChooseSystem.Text = "...";
			bt_ChooseSystem.UseVisualStyleBackColor = true;
			bt_ChooseSystem.Click += bt_ChooseSystem_Click;
			txt_System.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
			txt_System.Location = new Point(69, 69);
			txt_System.Name = "txt_System";
			txt_System.ReadOnly = true;
			txt_System.Size = new Size(312, 21);
			txt_System.TabIndex = 6;
			label3.AutoSize = true;
			label3.Location = new Point(12, 72);
			label3.Name = "label3";
			label3.Size = new Size(53, 12);
			label3.TabIndex = 5;
			label3.Text = "工程专业";
			label4.AutoSize = true;
			label4.Location = new Point(12, 105);
			label4.Name = "label4";
			label4.Size = new Size(53, 12);
			label4.TabIndex = 8;
			label4.Text = "定额标准";
			com_quotatype.DropDownStyle = ComboBoxStyle.DropDownList;
			com_quotatype.FormattingEnabled = true;
			com_quotatype.Items.AddRange(new object[2] { "湖北省通用安装工程消耗量定额及单价估价表(2018)", "湖北省通用安装工程消耗量定额及单价估价表(2013)" });
			com_quotatype.Location = new Point(69, 102);
			com_quotatype.Name = "com_quotatype";
			com_quotatype.Size = new Size(368, 20);
			com_quotatype.TabIndex = 9;
			com_quotatype.SelectedIndexChanged += com_quotatype_SelectedIndexChanged;
			bt_Cancel.DialogResult = DialogResult.Cancel;
			bt_Cancel.Location = new Point(350, 128);
			bt_Cancel.Name = "bt_Cancel";
			bt_Cancel.Size = new Size(72, 23);
			bt_Cancel.TabIndex = 11;
			bt_Cancel.Text = "取消";
			bt_Cancel.UseVisualStyleBackColor = true;
			bt_CreateFile.DialogResult = DialogResult.Cancel;
			bt_CreateFile.EnterBackColor = Color.FromArgb(100, 165, 227);
			bt_CreateFile.EnterForeColor = Color.White;
			bt_CreateFile.FlatStyle = FlatStyle.Flat;
			bt_CreateFile.HoverBackColor = Color.FromArgb(44, 129, 227);
			bt_CreateFile.HoverForeColor = Color.White;
			bt_CreateFile.Location = new Point(272, 128);
			bt_CreateFile.Name = "bt_CreateFile";
			bt_CreateFile.PressBackColor = Color.FromArgb(15, 63, 227);
			bt_CreateFile.PressForeColor = Color.White;
			bt_CreateFile.Radius = 18;
			bt_CreateFile.Size = new Size(72, 23);
			bt_CreateFile.TabIndex = 10;
			bt_CreateFile.Text = "创建工程";
			bt_CreateFile.UseVisualStyleBackColor = true;
			bt_CreateFile.Click += bt_CreateFile_Click;
			AcceptButton = bt_CreateFile;
			AutoScaleDimensions = new SizeF(6f, 12f);
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = bt_Cancel;
			ClientSize = new Size(449, 159);
			Controls.Add(bt_Cancel);
			Controls.Add(bt_CreateFile);
			Controls.Add(com_quotatype);
			Controls.Add(label4);
			Controls.Add(bt_ChooseSystem);
			Controls.Add(txt_System);
			Controls.Add(label3);
			Controls.Add(txt_filename);
			Controls.Add(label2);
			Controls.Add(bt_ChooseFilePath);
			Controls.Add(txt_filepath);
			Controls.Add(label1);
			Name = "Frm_NewFile";
			Text = "新建工程";
			TopMost = true;
			Load += Frm_NewFile_Load;
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
