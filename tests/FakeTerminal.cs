/*
 * One class plays every host service that the plugin reaches through PluginContext, and records
 * each call as a line prefixed by its level or by "notification", so tests compare plain strings.
 * Shared is handed to PluginContext.Initialize once, when the static field is first read. After
 * that, every test that uses the context writes into the same Lines. DeclarationOrderer lets a
 * test class rely on the state left by its earlier tests.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reactive.Subjects;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Cooking;
using Resto.Front.Api.UI;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

// SubscriptionExtension reads PluginContext once and DIContainer is one per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Resto.Front.Api.SOP597.Tests
{
    /// <summary> Records what the plugin sends to the terminal, one line each. </summary>
    internal sealed class FakeTerminal : IOperationService, INotificationService, IPluginIntegrationService, ILog, IHostTerminalSettings
    {
        /// <summary> The terminal that PluginContext holds for the whole run. </summary>
        internal static readonly FakeTerminal Shared = Initialize(new FakeTerminal());

        internal readonly List<string> Lines = new List<string>();
        /// <summary>
        /// Tests call OnNext on this Subject to act as the terminal firing a language change.
        /// Subscribers run synchronously on the calling thread.
        /// </summary>
        internal readonly Subject<Tuple<CultureInfo, CultureInfo>> CultureChanged = new Subject<Tuple<CultureInfo, CultureInfo>>();
        /// <summary>
        /// When set, the next notification throws, which lets a test make a plugin's start fail.
        /// </summary>
        internal bool ThrowOnNotification;

        public CultureInfo Culture { get; set; }
        /// <summary>
        /// Unlike the culture pair that is fired, these are what GetHostTerminalSettings reports,
        /// since it returns this object.
        /// </summary>
        public CultureInfo UICulture { get; set; }
        public IObservable<Tuple<CultureInfo, CultureInfo>> CurrentCultureChanged => CultureChanged;

        private static FakeTerminal Initialize(FakeTerminal terminal)
        {
            // The shutdown action does nothing, so a plugin calling PluginContext.Shutdown does
            // not end the test process the way FrontHost's Unload would.
            PluginContext.Initialize(terminal, terminal, terminal, terminal, () => { });
            return terminal;
        }

        public void AddNotificationMessage(string message, string source)
        {
            // The throw comes before Lines.Add, so a failed notification leaves no line.
            if (ThrowOnNotification)
            {
                throw new InvalidOperationException("notification failed");
            }
            Lines.Add($"notification {source}: {message}");
        }

        public IHostTerminalSettings GetHostTerminalSettings() => this;
        public string GetDataStorageDirectoryPath() => AppDomain.CurrentDomain.BaseDirectory;
        public void Info(string message) => Lines.Add("info " + message);
        public void Warn(string message) => Lines.Add("warn " + message);
        public void Error(string message) => Lines.Add("error " + message);
    }

    /// <summary> Runs a class's tests in the order they are written. </summary>
    public sealed class DeclarationOrderer : ITestCaseOrderer
    {
        /// <summary>
        /// Sorts by each test method's metadata token, which MainTests uses so that its Stop and
        /// StartFailure tests run after the others.
        /// </summary>
        public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase
            => testCases.OrderBy(testCase => ((IReflectionMethodInfo)testCase.TestMethod.Method).MethodInfo.MetadataToken);
    }
}
