using System;
using Resto.Front.Api.SOP597.Resources;

namespace Resto.Front.Api.SOP597.Services
{
    /// <summary>
    /// The attribute on Main reads ModuleId, so it must stay a compile-time constant.
    /// </summary>
    internal class SettingsService
    {
        /// <summary> ModuleId. </summary>
        internal const int ModuleId = 21016318;

        /// <summary> Flag for sandbox connection. </summary>
        internal bool IsSandbox => Properties.Settings.Default.IsSandbox;

        internal static readonly TimeSpan TrialPeriod = new TimeSpan(-7 /* days */, 0, 0, 0);
    }
}
