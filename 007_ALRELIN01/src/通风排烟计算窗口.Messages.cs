/*
 * Receives messages from elsewhere in the program: one adds a new ventilation and smoke-exhaust
 * system to the system list, and the other two bring this window back up and locate the item a
 * message carries.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Jalrelio.Windows.Messaging;
using static ALRELIN._0._1.WaterModel;

namespace ALRELIN._0._1
{
    /// <summary>
    /// 通风排烟计算窗口
    /// </summary>
    public partial class 通风排烟计算窗口 : Form, IMessageFilter
    {
        private void OnBigSystemAdded(Message<SystemModel> bigSystem)
        {
            var systems = com_St_Ele.DataSource as SystemModel[];
            var lss = systems.ToList();
            if (bigSystem.Content.systemtype != "通风排烟") return;
            // Systems are matched by attr7 alone, so a message for a system already in the list
            // changes nothing.
            var v = lss.Exists(delegate(SystemModel system)
            {
                if (system.attr7 == bigSystem.Content.attr7) { return true; }
                else { return false; }
            });
            if (!v)
            {
                lss.Add(bigSystem.Content);
                // Assigning a new array lets the combo box show the added system, and selecting it
                // raises com_St_Ele_SelectedIndexChanged.
                com_St_Ele.DataSource = lss.ToArray();
                com_St_Ele.SelectedItem = bigSystem.Content;
            }

        }
        private void OnLocateSelectedModel(Message<object> _model)
        {
            if (this.WindowState == FormWindowState.Minimized)
                this.WindowState = FormWindowState.Normal;

            // If the content is not a WaterViewModel, the cast leaves SelectedModel null.
            SelectedModel = _model.Content as WaterViewModel;

            ToLocationByViewModel();
        }
        private void OnLocateFromSmallTable(Message<object> _model)
        {
            if (this.WindowState == FormWindowState.Minimized)
                this.WindowState = FormWindowState.Normal;

            SelectedModel = _model.Content as WaterViewModel;

            ToLocationByViewModel();
        }
    }
}
