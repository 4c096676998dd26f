/*
 * Registers a MessageBoxService, built with a null argument, as the IMessageBoxService of the
 * default ServiceLocator whenever Run is called.
 */
namespace Jalrelio
{
    using Jalrelio.ServiceLocation;
    using Jalrelio.ServiceModel;

    sealed class ModuleInitializer
    {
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
