/*
 * Registry mapping a service type to one instance, reached through the single Default object since
 * the constructor is private. RegisterService checks that the instance can be used as TService and
 * stores it under typeof(TService), replacing any earlier entry for that type. GetService looks up
 * the exact type, so a service registered as an interface is found only by that interface. The
 * dictionary and its lock are static, so every caller shares one set of services.
 */
using System;
using System.Collections.Generic;
using Jalrelio.ComponentModel;
using Jalrelio.Diagnostics.Contracts;

namespace Jalrelio.ServiceLocation
{
    /// <summary>
    /// 实现服务定位器模式，即提供用于创建或请求对象的实例提供程序。
    /// </summary>
    public sealed class ServiceLocator : IServiceProvider
    {
        #region 服务初始化

        /// <summary>
        /// 服务定位器的默认实例。
        /// </summary>
        private static readonly ServiceLocator s_default = new ServiceLocator();

        /// <summary>
        /// 为服务定位器获取默认实例。
        /// </summary>
        public static ServiceLocator Default
        {
            get { return s_default; }
        }

        /// <summary>
        /// 初始化 ServiceLocator 类的新实例。
        /// </summary>
        private ServiceLocator() { }

        #endregion


        #region 服务容器

        /// <summary>
        /// 用于线程同步锁定服务容器。
        /// </summary>
        private static readonly object locker = new object();
        /// <summary>
        /// 服务容器。
        /// </summary>
        private static readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        /// <summary>
        /// 将指定类型的服务注册到服务定位器中。
        /// </summary>
        /// <typeparam name="TService">服务的类型。</typeparam>
        /// <param name="service">服务的实例。</param>
        /// <remarks>
        /// <para>此操作为线程安全操作。</para>
        /// </remarks>
        /// <exception cref="ArgumentNullException"><paramref name="service"/> 不能为空引用。</exception>
        /// <exception cref="ArgumentException"><paramref name="service"/> 的类型不是 <typeparamref name="TService"/> 的派生类。</exception>
        public void RegisterService<TService>(object service)
        {
            // The contract helper's result supplies the parameter name used in the
            // ArgumentException below.
            var parameterName = Contract.Requires(() => service).NotNull().Name;

            var serviceType = typeof(TService);

            // The is test accepts derived classes and interface implementations, so a class can be
            // registered under an interface it implements. A value that is not a TService throws.
            if (service is TService)
            {
                lock (locker)
                {
                    // Indexer assignment overwrites, so registering twice for one type keeps the
                    // last instance.
                    services[serviceType] = service;
                }
            }
            else
            {
                throw new ArgumentException(
                    string.Format("类型“{0}”不是“{1}”的派生类。", service.GetType(), serviceType),
                    parameterName);
            }
        }
        /// <summary>
        /// 获取指定类型的服务的实例。
        /// </summary>
        /// <param name="serviceType">服务的类型。</param>
        /// <returns>服务的实例。</returns>
        /// <exception cref="ArgumentNullException"><paramref name="serviceType"/> 不能为空引用。</exception>
        /// <exception cref="KeyNotFoundException">未找到具有指定键的类型的服务。</exception>
        public object GetService(Type serviceType)
        {
            Contract.Requires(() => serviceType).NotNull();

            // The dictionary indexer throws KeyNotFoundException for a type never registered,
            // rather than returning null.
            lock (locker)
            {
                return services[serviceType];
            }
        }

        #endregion
    }
}
