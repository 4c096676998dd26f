/*
 * Registers a MessageBoxService, built with a null argument, as the IMessageBoxService of the
 * default ServiceLocator. Run is the module initializer, so it runs when the assembly is loaded.
 */
namespace Jalrelio
{
    using Jalrelio.ServiceLocation;
    using Jalrelio.ServiceModel;

    sealed class ModuleInitializer
    {
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Run()
        {
            RegisterCoreService();
        }

        private static void RegisterCoreService()
        {
            ServiceLocator.Default.RegisterService<IMessageBoxService>(new MessageBoxService(null));
        }
    }
}
