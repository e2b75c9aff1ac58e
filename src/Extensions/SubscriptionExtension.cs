/*
 * Ties plugin lifetime resources to one CompositeDisposable. Subscribe adds the DI container and a
 * handler for host culture changes, and Unsubscribe disposes them all at once. On each culture
 * change, the current and default thread cultures are reset, falling back to the host terminal
 * settings when both cultures are null.
 */
using System;
using System.Globalization;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using Resto.Front.Api.UI;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.SOP597.Services;
using Resto.Front.Api.SOP597.Resources;

namespace Resto.Front.Api.SOP597.Extensions
{
    internal static class SubscriptionExtension
    {
        /// <summary>
        /// Read from PluginContext once, when this class is first used.
        /// </summary>
        private static readonly IOperationService operationService = PluginContext.Operations;
        private static readonly INotificationService notificationService = PluginContext.Notifications;

        internal static void Subscribe(this CompositeDisposable subscriptions)
        {
            subscriptions.Add(DIContainer.Instance);

            subscriptions.Add(notificationService.CurrentCultureChanged.Subscribe(cultures => ReinitializeCultureSubscribe(cultures.Item1, cultures.Item2)));

            // The value is discarded; the read exists only to run the Services getter during
            // subscription.
            _ = DIContainer.Instance.ServiceHost.Services;
        }

        private static void ReinitializeCultureSubscribe(CultureInfo culture = null, CultureInfo uiCulture = null)
        {
            // The terminal settings are used only when both cultures are null; if just one is
            // null, both are applied as given.
            if (culture == null && uiCulture == null)
            {
                var settings = operationService.GetHostTerminalSettings();
                culture = settings.Culture;
                uiCulture = settings.UICulture;
            }
            CultureInfo.CurrentCulture = culture;
            CultureInfo.CurrentUICulture = uiCulture;
            CultureInfo.DefaultThreadCurrentCulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = uiCulture;
        }

        internal static void Unsubscribe(this CompositeDisposable subscriptions)
        {
            subscriptions.Dispose();
        }
    }
}
