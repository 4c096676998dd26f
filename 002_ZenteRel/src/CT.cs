/*
 * Holds the header colours shared by the grid, its merged captions and the top-left panel.
 */
using System.Drawing;

namespace ZenteRel
{
    /// <summary>
    /// 表格标头颜色表
    /// </summary>
    public static class CT
    {
        /// <summary>
        /// 标头边框颜色
        /// </summary>
        public static readonly Color HeaderBorder = Color.FromArgb(158, 182, 206);
        /// <summary>
        /// 选中的标头边框颜色
        /// </summary>
        public static readonly Color SelectedHeaderBorder = Color.FromArgb(242, 149, 54);
        /// <summary>
        /// 标头渐变的上、下颜色
        /// </summary>
        public static readonly Color HeaderTop = Color.FromArgb(249, 252, 253);
        public static readonly Color HeaderBottom = Color.FromArgb(211, 219, 233);
        /// <summary>
        /// 选中的标头渐变的上、下颜色
        /// </summary>
        public static readonly Color SelectedHeaderTop = Color.FromArgb(255, 231, 162);
        public static readonly Color SelectedHeaderBottom = Color.FromArgb(255, 204, 116);
    }
}
