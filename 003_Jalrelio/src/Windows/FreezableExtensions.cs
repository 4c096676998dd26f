/*
 * Freezes a freezable when it can be frozen and returns it, so freezing fits inside an expression;
 * objects that cannot be frozen come back unchanged.
 */
namespace Jalrelio.Windows
{
    using System.Windows;

    public static class FreezableExtensions
    {
        public static T Frozen<T>(this T obj)
            where T : Freezable
        {
            if (obj.CanFreeze)
            {
                obj.Freeze();
            }

            return obj;
        }
    }
}
