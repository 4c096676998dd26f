/*
 * Registers one Messenger as the IMessenger service in the default service locator. Run is the
 * module initializer, so it runs when the assembly is loaded, before any of its types is used.
 */
using Jalrelio.ServiceLocation;
using Jalrelio.Windows.Messaging;

namespace Jalrelio {
	/// <summary>
	/// 框架初始化类
	/// </summary>
	internal sealed class ModuleInitializer {
		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Run() {
			ModuleInitializer.RegisterCoreService();
		}

		//注册核心服务
		private static void RegisterCoreService() {
			ServiceLocator.Default.RegisterService<IMessenger>(new Messenger());
		}
	}
}
