/*
 * Typed form of IServiceProvider.GetService, so callers write GetService<IMessenger>() on the
 * service locator or any other provider.
 */
using System;

namespace Jalrelio.ServiceLocation
{
    /// <summary>
    /// 表示针对 <see cref="IServiceProvider"/> 的扩展方法。
    /// </summary>
    public static class ServiceProviderExtensions
    {
        /// <summary>
        /// 获取指定类型的服务的实例。
        /// </summary>
        /// <typeparam name="T">服务的类型。</typeparam>
        /// <param name="serviceProvider">服务提供程序。</param>
        /// <returns>服务的实例。</returns>
        public static T GetService<T>(this IServiceProvider serviceProvider)
        {
            return (T)serviceProvider.GetService(typeof(T));
        }
    }
}
