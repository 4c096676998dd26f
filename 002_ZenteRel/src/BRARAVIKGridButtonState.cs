/*
 * Defines four grid button states with explicit values 0 to 3.
 */
namespace ZenteRel
{
    /// <summary>
    /// 网格按钮状态
    /// </summary>
    public enum BRARAVIKGridButtonState
    {
        Normal = 0,
        MouseHover = 1,
        MouseDown = 2,
        Disabled = 3,
    }
}
