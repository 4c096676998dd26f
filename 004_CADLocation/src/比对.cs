/*
 * Builds the form's controls through InitializeComponent; loading runs no further setup.
 */
using System;
using System.Windows.Forms;

namespace CADLocation
{
    public partial class 比对 : Form
    {
        public 比对()
        {
            InitializeComponent();
        }

        private void 比对_Load(object sender, EventArgs e)
        {
        }
    }
}
