/*
 * Nests a private sort-mode enumeration inside the user control.
 */
using System.Windows.Forms;
using CADLocation;
using Jalrelio;
using System.Runtime.Caching;

namespace ALRELIN._0._1
{
    public partial class DefineForm : UserControl
    {
        private enum SortType
        {
            None,
            Calc,
            Asc,
            /// <summary>
            /// The explicit values keep each named mode a separate bit: 1, 2, 4, 8.
            /// </summary>
            Desc = 4,
            Detail = 8
        };
    }
}
