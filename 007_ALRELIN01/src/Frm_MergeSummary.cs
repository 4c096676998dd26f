/*
 * Lets the user pick one of the given summary names as radio buttons, with OK accepted only once
 * one is selected. The names come in through the constructor and become buttons on Load.
 * selectRadioButton holds the choice. The form registers itself as the thread's COM message
 * filter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Jalrelio.ServiceLocation;
using Jalrelio.Windows.Messaging;

namespace ALRELIN._0._1
{
    public partial class Frm_MergeSummary : Form, IMessageFilter
    {
        /// <summary>
        /// 汇总名称列表
        /// </summary>
        string[] namesandcode = null;
        /// <summary>
        /// 当前选中的RadioButton
        /// </summary>
        public RadioButton selectRadioButton = null;
        [DllImport("ole32.dll")]
        private static extern int CoRegisterMessageFilter(IMessageFilter lpMessageFilter, out IMessageFilter lplpMessageFilter);

        Frm_MergeSummary()
        {
            InitializeComponent();
            StaticHelper.ApplyNightMode(this);
            // Once registered, rejected outgoing COM calls made on this thread are passed to
            // RetryRejectedCall.
            CoRegisterMessageFilter(this, out IMessageFilter mf);
            FormClosed += (s, e) => CoRegisterMessageFilter(mf, out _);
            this.Load += Frm_MergeSummary_Load;
            this.TopMost = true;
        }

        /// <summary>
        /// With params, a call with no arguments gives an empty array, not null, so Load adds no
        /// buttons; only an explicit null reaches the throw.
        /// </summary>
        public Frm_MergeSummary(params string[] names) : this()
        {
            this.namesandcode = names;
        }

        private void Frm_MergeSummary_Load(object sender, EventArgs e)
        {
            if (this.namesandcode == null)
                throw new NullReferenceException("汇总名称列表为空值.");

            // With 3 names, buttons sit at y = 30, 60 and 90, and the form is 3*30+100 = 190 high.
            int startH = 30;
            for (int i = 0; i < namesandcode.Length; i++)
            {
                RadioButton rbt = new RadioButton();
                rbt.Location = new System.Drawing.Point(30, startH + i * 30);
                rbt.AutoSize = true;
                rbt.Text = namesandcode[i];
                rbt.CheckedChanged += radio_CheckedChanged;
                this.Controls.Add(rbt);
            }

            this.Size = new System.Drawing.Size(360, namesandcode.Length * 30 + 100);
        }

        private void radio_CheckedChanged(object sender, EventArgs e)
        {
            var rbt = sender as RadioButton;
            if (rbt.Checked) this.selectRadioButton = rbt;
        }

        private void bt_OK_Click(object sender, EventArgs e)
        {
            // True means nothing is chosen; the notice shows and the dialog stays open.
            bool checkBoxSelected = this.selectRadioButton == null;

            if (checkBoxSelected == false)
            {
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                NoticeBox.ShowBox("合并汇总", "请选择名称！", (Dictionary<DialogResult, string>)null);
                return;
            }

            this.Close();
        }

        private void bt_Canel_Click(object sender, EventArgs e)
        {
            this.Close();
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
            // A value of 100 or more tells COM to retry after that many milliseconds, so a
            // rejected call is retried every second.
            return 1000;
        }
    }
}
