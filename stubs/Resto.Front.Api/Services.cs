// Stand-in for iiko's Front API assembly (Resto.Front.Api): the service contracts that the plugin
// calls, each in a namespace that its callers import.
using System;
using System.Globalization;

namespace Resto.Front.Api
{
    public interface IOperationService
    {
        void AddNotificationMessage(string message, string source);
        Data.Common.IHostTerminalSettings GetHostTerminalSettings();
    }

    public interface IPluginIntegrationService
    {
        string GetDataStorageDirectoryPath();
    }
}

namespace Resto.Front.Api.UI
{
    public interface INotificationService
    {
        /// <summary> Fires (culture, uiCulture) when the terminal's language changes. </summary>
        IObservable<Tuple<CultureInfo, CultureInfo>> CurrentCultureChanged { get; }
    }
}

namespace Resto.Front.Api.Data.Common
{
    public interface IHostTerminalSettings
    {
        CultureInfo Culture { get; }
        CultureInfo UICulture { get; }
    }
}

namespace Resto.Front.Api.Data.Cooking
{
    public interface ILog
    {
        void Info(string message);
        void Warn(string message);
        void Error(string message);
    }
}

namespace Resto.Front.Api.Attributes
{
    /// <summary> The licence module that the host checks before it loads the plugin. </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class PluginLicenseModuleIdAttribute : Attribute
    {
        public PluginLicenseModuleIdAttribute(int moduleId)
        {
        }
    }
}
