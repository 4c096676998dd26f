/*
 * The window of 设置→管道系数. Nothing in the program reads pipe coefficients from a setting,
 * so the window says, as the program's other unfinished functions do, that it is not implemented.
 */
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public partial class 其他设置 : Form
    {
        public 其他设置()
        {
            InitializeComponent();
        }
    }
}
