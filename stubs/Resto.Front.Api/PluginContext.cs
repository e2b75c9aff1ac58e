// Stand-in for iiko's Front API assembly (Resto.Front.Api), which no package registry serves:
// only the members that the plugin calls. The host (iikoFront, or stubs/FrontHost here) hands the
// services in through Initialize before it creates the plugin.
using System;

namespace Resto.Front.Api
{
    /// <summary> The plugin's entry class; the host creates it and disposes it on unload. </summary>
    public interface IFrontPlugin : IDisposable
    {
    }

    /// <summary> The services that the host hands to the plugin. </summary>
    public static class PluginContext
    {
        private static Action _shutdown;

        public static IOperationService Operations { get; private set; }
        public static UI.INotificationService Notifications { get; private set; }
        public static Data.Cooking.ILog Log { get; private set; }
        public static IPluginIntegrationService Integration { get; private set; }

        /// <summary> The host's part: called before the plugin is created. </summary>
        public static void Initialize(IOperationService operations, UI.INotificationService notifications,
                                      Data.Cooking.ILog log, IPluginIntegrationService integration, Action shutdown)
        {
            Operations = operations;
            Notifications = notifications;
            Log = log;
            Integration = integration;
            _shutdown = shutdown;
        }

        /// <summary> Asks the host to unload the plugin. </summary>
        public static void Shutdown()
        {
            _shutdown?.Invoke();
        }
    }
}
