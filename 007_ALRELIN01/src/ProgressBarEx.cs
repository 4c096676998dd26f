/*
 * The import dialog's progress bar. A label is laid over it as a child control to show the
 * state text, so it takes children like a panel.
 */
using System.Windows.Forms;

namespace ALRELIN._0._1
{
    public class ProgressBarEx : ProgressBar
    {
    }
}
