/*
 * Declares a delegate type for this part of the window-message-filtering form; it takes a
 * single object argument and returns nothing.
 */
using CADLocation;
using System.Windows.Forms;
using Transfer;


namespace ALRELIN._0._1
{
    public partial class 水管识别 : Form, IMessageFilter
    {
        private delegate void MarkWindicatorDelegate(object obj);
    }
}
