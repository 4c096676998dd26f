/*
 * Handlers for the toolbar of the pipe-recognition window: each marking or fitting button sends a
 * named drawing command through DBFunction.func_SendCommand with a callback on this form (Detected
 * or GetFitting) for the reply. Another button opens the sprinkler-pipe rule table.
 */
using CADLocation;
using System;
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class 水管识别 : Form, IMessageFilter
    {
        /// <summary>
        ///  代号:25001“标注全部闭包”的命令响应方法
        /// </summary>
        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            Action<object> action = new Action<object>(this.Detected);
            DBFunction.func_SendCommand(action, "MarkAllIndicator", this, true, true, true, interopRule);
        }

         /// <summary>
        /// “标注选中闭包”的命令响应方法
        /// </summary>
        private void toolStripButton10_Click(object sender, EventArgs e)
        {
            Action<object> action = new Action<object>(this.Detected);
            DBFunction.func_SendCommand(action, "MarkSelectIndicator", this, true, true, true, this.interopRule);
        }

        private void toolStripButton6_Click(object sender, EventArgs e)
        {
            Action<object> action = new Action<object>(this.GetFitting);
            // The payload array holds results at index 0 and interopRule at index 1.
            DBFunction.func_SendCommand(action, "GetFittings", this, false, true, true, new object[2] { results,this.interopRule });
        }

        private void toolStripButton4_Click(object sender, EventArgs e)
        {
        }

        private void toolStripButton8_Click(object sender, EventArgs e)
        {
            喷淋管道统计计算规则表 sz = new 喷淋管道统计计算规则表(rule);
            // The table starts from the current rule and hands a WaterRule back through this
            // form's ApplyRule; TopMost keeps it above other windows.
            sz.action = new Action<WaterRule>(ApplyRule);
            sz.TopMost = true;
            sz.Show();
        }
    }
}
