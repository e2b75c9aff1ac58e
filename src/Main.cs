using System;
using System.Reactive.Subjects;
using System.Reflection;
using System.Threading;
using Resto.Front.Api.UI;
using Resto.Front.Api.Attributes;
using System.Reactive.Disposables;
using Resto.Front.Api.Data.Cooking;
using Resto.Front.Api.SOP597.DAL;
using Resto.Front.Api.SOP597.Extensions;
using Resto.Front.Api.SOP597.Services;

namespace Resto.Front.Api.SOP597
{
    [PluginLicenseModuleId(SettingsService.ModuleId)]
    public class Main : IFrontPlugin
    {
        private readonly CompositeDisposable subscriptions = new CompositeDisposable();

        /// <summary>
        /// The host's main thread context, current when the host creates Main (a base one if it has
        /// none); faulted tasks post their rethrow to it through ExceptionExtension.
        /// </summary>
        internal static readonly SynchronizationContext MainSynchronizationContext = SynchronizationContext.Current ?? new SynchronizationContext();

        /// <summary> Constructor. </summary>
        public Main()
        {
            // Shutdown happens before the context is installed or anything is subscribed, so
            // Dispose has nothing extra to release.
            if (IsTrialVersionExpired())
            {
                PluginContext.Shutdown();
                return;
            }
            SynchronizationContext.SetSynchronizationContext(MainSynchronizationContext);

            try
            {
                subscriptions.Subscribe();

                PluginContext.Operations.AddNotificationMessage("Plugin started successfully", Assembly.GetExecutingAssembly().GetName().Name);
            }
            catch (Exception ex)
            {
                // Startup failures are only logged, so the plugin stays loaded without showing the
                // success notification.
                PluginContext.Log.Error($"{ex}");
            }
        }

        /// <summary> Check trial. </summary>
        /// <returns>True if plugin trial has expired and false otherwise.</returns>
        private static bool IsTrialVersionExpired()
        {
            return false;
        }

        /// <summary> Dispose method. </summary>
        public void Dispose()
        {
            // Disposing the composite also disposes DIContainer.Instance, which Subscribe adds to
            // it.
            subscriptions.Unsubscribe();
        }
    }
}
