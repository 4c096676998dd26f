/*
 * Material types of the tray and grounding window; its tree groups materials by these names
 * (TextureModel.textureType), and GetLength measures differently for each.
 */
namespace ALRELIN._0._1
{
    /// <summary>
    /// 桥架材质类型
    /// </summary>
    public enum TextureType
    {
        电缆沟,
        桥架类型,
        防雷接地
    }
}
