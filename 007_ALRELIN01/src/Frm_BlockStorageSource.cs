/*
 * Shows the data source of a system's handwritten data in the file being imported from: the rows
 * typed by hand (not taken from the drawing) with their project, material, specification,
 * position and formula.
 */
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class Frm_BlockStorageSource : Form
    {
        public Frm_BlockStorageSource(string systemID, string systemName, string systemType)
        {
            InitializeComponent();
            this.Text = string.Format("手写数据 - {0}（{1}）", systemName, systemType);
            foreach (WaterModel model in BllInstance.Waterbll.GetManualList(systemID))
                dataGridView1.Rows.Add(model.ProjectName, model.TextureName, model.SpecificationsName, model.name, model.calc);
        }
    }
}
