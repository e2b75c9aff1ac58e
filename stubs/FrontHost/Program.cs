// Stand-in for iikoFront's plugin host, the Windows POS program that loads the plugin: it hands
// PluginContext its services, creates the plugin's Main and turns lines of standard input into
// changes of the terminal's language. iikoFront checks the licence of the plugin's module with
// iiko's licence server before it creates the plugin; neither is rebuilt here, and this stand-in
// makes no licence decision and grants nothing.
using System;
using System.Globalization;
using System.IO;
using System.Reactive.Subjects;
using Resto.Front.Api;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Cooking;
using Resto.Front.Api.UI;

namespace FrontHost
{
    /// <summary> The terminal's services, as the plugin sees them. </summary>
    internal sealed class Terminal : IOperationService, INotificationService, IPluginIntegrationService, ILog, IHostTerminalSettings
    {
        private readonly Subject<Tuple<CultureInfo, CultureInfo>> _cultureChanged = new Subject<Tuple<CultureInfo, CultureInfo>>();

        public CultureInfo Culture { get; set; }
        public CultureInfo UICulture => Culture;
        public IObservable<Tuple<CultureInfo, CultureInfo>> CurrentCultureChanged => _cultureChanged;

        public void ChangeCulture(CultureInfo culture)
        {
            _cultureChanged.OnNext(Tuple.Create(culture, culture));
        }

        public void AddNotificationMessage(string message, string source) => Console.WriteLine($"[notification] {source}: {message}");
        public IHostTerminalSettings GetHostTerminalSettings() => this;
        public string GetDataStorageDirectoryPath() => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PluginData");
        public void Info(string message) => Console.WriteLine("[info] " + message);
        public void Warn(string message) => Console.WriteLine("[warn] " + message);
        public void Error(string message) => Console.WriteLine("[error] " + message);
    }

    internal static class Program
    {
        private static IFrontPlugin _plugin;

        private static void Main(string[] args)
        {
            var terminal = new Terminal { Culture = args.Length > 0 ? CultureInfo.GetCultureInfo(args[0]) : CultureInfo.CurrentCulture };
            PluginContext.Initialize(terminal, terminal, terminal, terminal, Unload);
            _plugin = new Resto.Front.Api.SOP597.Main();
            Console.WriteLine("Type a culture name (de-DE), a blank line for the terminal's own, or exit.");

            string line;
            while ((line = Console.ReadLine()?.Trim()) != null && line != "exit")
            {
                if (line.Length == 0)
                {
                    terminal.ChangeCulture(null);
                }
                else
                {
                    try
                    {
                        terminal.Culture = CultureInfo.GetCultureInfo(line);
                    }
                    catch (CultureNotFoundException)
                    {
                        Console.WriteLine($"[error] '{line}' is no culture.");
                        continue;
                    }
                    terminal.ChangeCulture(terminal.Culture);
                }
                Console.WriteLine(string.Format(CultureInfo.CurrentCulture, "Culture {0}, UI culture {1}: {2:N2} {3:D}",
                    CultureInfo.CurrentCulture.Name, CultureInfo.CurrentUICulture.Name, 1234567.89, DateTime.Today));
            }
            Unload();
        }

        /// <summary> Unloads the plugin and ends, on exit or when the plugin asks to shut down. </summary>
        private static void Unload()
        {
            _plugin?.Dispose();
            Console.WriteLine("Plugin unloaded.");
            Environment.Exit(0);
        }
    }
}
