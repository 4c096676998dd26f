/*
 * Message handlers for this form. Each one takes a typed app message and updates the form through
 * state it shares with the rest of the class: the com_System list, SelectedModel, instancePath and
 * ToLocationByViewModel.
 */
using AutoCAD;
using ALRELIN._0._1;
using Jalrelio;
using Jalrelio.Windows.Messaging;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using static System.Windows.Forms.LinkLabel;
using Transfer;

namespace ALRELIN._0._1
{
    public partial class 强电计算窗口AddRows : Form, IMessageFilter
    {
        private delegate void GetStartPointDelegate(object obj);
        private delegate void SetValueDelegate(object obj);
        private delegate void GetTextDelegate_Dgv(object obj);
        private delegate void GetTextDelegate_Txt(object obj);

        private void OnBigSystemAdded(Message<SystemModel> bigSystem)
        {
            // The combo box's source must already be a SystemModel array. The array is copied to a
            // list so it can grow, then assigned back as a new array.
            SystemModel[] dataSource = com_System.DataSource as SystemModel[];
            List<SystemModel> systemList = dataSource.ToList();
            // Only systems whose systemtype equals this exact value are accepted.
            if (bigSystem.Content.systemtype != "电气") { return; }
            // A repeated ID is ignored, so the same message twice adds no second entry and leaves
            // the selection alone.
            if (systemList.Exists(predicate => predicate.ID == bigSystem.Content.ID)) { return; }
            systemList.Add(bigSystem.Content);
            com_System.DataSource = systemList.ToArray();
            com_System.SelectedItem = bigSystem.Content;
            return;
        }

        private void OnGoToLocation(Message<object> _model)
        {
            if (this.WindowState == FormWindowState.Minimized)
                this.WindowState = FormWindowState.Normal;
            // If the content is not an ElectricalModel, SelectedModel becomes null and no
            // navigation happens.
            SelectedModel = _model.Content as ElectricalModel;
            if (SelectedModel != null)
                ToLocationByViewModel();
        }

        private void OnGoToLocationSmallTable(Message<object> _model)
        {
            if (this.WindowState == FormWindowState.Minimized)
                this.WindowState = FormWindowState.Normal;
            SelectedModel = _model.Content as ElectricalModel;
            ToLocationByViewModel();
        }

        private void OnCloseFile(Message<string> path)
        {
            // Stop messages carrying another instance's path are ignored.
            if (this.instancePath != path.Content) return;
            this.Close();
        }

        private class CableHead
        {
            string name;

            int scale_Basic;

            int scale_Loop;

            int scale_Inner;
            public string Name { get => name; set => name = value; }
            public int Scale_Basic { get => scale_Basic; set => scale_Basic = value; }
            public int Scale_Loop { get => scale_Loop; set => scale_Loop = value; }
            public int Scale_Inner { get => scale_Inner; set => scale_Inner = value; }

            public CableHead(string name, int scale_basic, int scale_loop, int scale_inner)
            {
                Name = name;
                Scale_Basic = scale_basic;
                Scale_Loop = scale_loop;
                Scale_Inner = scale_inner;
            }
        }
    }
}
