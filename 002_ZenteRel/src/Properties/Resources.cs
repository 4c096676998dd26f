/*
 * The row-header status icons, embedded in the assembly as PNG files under the names
 * ZenteRel.Properties.<name>.png (see ZenteRel.csproj). The pictures are plain placeholders.
 */
using System.Drawing;

namespace ZenteRel.Properties
{
    /// <summary>
    /// 行标头状态图标
    /// </summary>
    internal static class Resources
    {
        internal static readonly Bitmap Icon_Correct = GetImage("Icon_Correct");
        internal static readonly Bitmap Icon_Err = GetImage("Icon_Err");
        internal static readonly Bitmap Icon_Err_Empty = GetImage("Icon_Err_Empty");
        internal static readonly Bitmap Icon_Info = GetImage("Icon_Info");
        internal static readonly Bitmap Icon_Info_Empty = GetImage("Icon_Info_Empty");
        internal static readonly Bitmap Icon_Waiting = GetImage("Icon_Waiting");

        private static Bitmap GetImage(string name)
        {
            return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("ZenteRel.Properties." + name + ".png"));
        }
    }
}
