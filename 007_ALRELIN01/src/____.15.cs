/*
 * Declares three delegate types for this part of the window-message-filtering form; each takes a
 * single object argument and returns nothing.
 */
using CADLocation;
using System.Windows.Forms;
using Transfer;


namespace ALRELIN._0._1
{
    public partial class 水管识别 : Form, IMessageFilter
    {
        private delegate void AppendDelegate(object obj);

        private delegate void MarkWindicatorDelegate(object obj);

        private delegate void MeasureWaterLengthdel(object obj);
    }
}
