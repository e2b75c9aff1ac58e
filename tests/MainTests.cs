/*
 * The tests drive one plugin lifetime that the fixture starts. PluginFixture installs HostContext
 * on the creating thread and builds Main once for the class. The orderer then runs the tests in
 * source order: start, language changes, a faulted task, Dispose, and finally a second Main whose
 * start fails. HostContext keeps posted callbacks instead of running them, so a test can take one
 * and invoke it itself. All tests share FakeTerminal.Shared, so Lines grows across tests and the
 * assertions search it rather than index into it.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Resto.Front.Api.SOP597.Extensions;
using Resto.Front.Api.SOP597.Services;
using Xunit;

namespace Resto.Front.Api.SOP597.Tests
{
    /// <summary> The host's main thread context, as a Dispatcher's: it keeps what is posted to it. </summary>
    internal sealed class HostContext : SynchronizationContext
    {
        /// <summary>
        /// A BlockingCollection lets TryTake wait for a post that may arrive from another thread.
        /// </summary>
        internal readonly BlockingCollection<Action> Posted = new BlockingCollection<Action>();

        /// <summary>
        /// Posting only queues the callback. Nothing runs until a test takes the action and invokes
        /// it.
        /// </summary>
        public override void Post(SendOrPostCallback callback, object state) => Posted.Add(() => callback(state));
    }

    /// <summary> The plugin as the host holds it, from the start to the stop, created on the host's main thread. </summary>
    public sealed class PluginFixture
    {
        internal readonly FakeTerminal Terminal = FakeTerminal.Shared;
        internal readonly HostContext MainThread = new HostContext();
        internal readonly Main Plugin;

        public PluginFixture()
        {
            // This must happen before new Main, so that any context the plugin captures while
            // starting is HostContext. It applies to the current thread only.
            SynchronizationContext.SetSynchronizationContext(MainThread);
            Plugin = new Main();
        }
    }

    /// <summary>
    /// The strings must match DeclarationOrderer's full name and the test assembly's name, or the
    /// declared order is lost.
    /// </summary>
    [TestCaseOrderer("Resto.Front.Api.SOP597.Tests.DeclarationOrderer", "Resto.Front.Api.SOP597.Tests")]
    public class MainTests : IClassFixture<PluginFixture>
    {
        private readonly PluginFixture _fixture;

        public MainTests(PluginFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void Start_NotifiesTheTerminalAndBuildsTheContainer()
        {
            Assert.Contains("notification Resto.Front.Api.SOP597: Plugin started successfully", _fixture.Terminal.Lines);
            // SettingsService resolves because DIContainer's constructor registers it as a
            // singleton.
            Assert.NotNull(DIContainer.Instance.ServiceHost.Services.GetService(typeof(SettingsService)));
        }

        [Fact]
        public void LanguageChange_SetsTheFiredCulturesOrElseTheTerminals()
        {
            _fixture.Terminal.CultureChanged.OnNext(Tuple.Create(new CultureInfo("de-DE"), new CultureInfo("fr-FR")));
            // Expected order: current culture, current UI culture, default thread culture, default
            // thread UI culture. All four come from the fired pair.
            Assert.Equal(new[] { "de-DE", "fr-FR", "de-DE", "fr-FR" }, CultureNames());

            _fixture.Terminal.Culture = new CultureInfo("ru-RU");
            _fixture.Terminal.UICulture = new CultureInfo("en-US");
            // A null pair is expected to fall back to the terminal's settings, so the values
            // become ru-RU and en-US.
            _fixture.Terminal.CultureChanged.OnNext(Tuple.Create<CultureInfo, CultureInfo>(null, null));
            Assert.Equal(new[] { "ru-RU", "en-US", "ru-RU", "en-US" }, CultureNames());
        }

        [Fact]
        public void FaultedTask_IsRethrownOnTheHostsMainThread()
        {
            var failure = new InvalidOperationException("task failed");
            Task.FromException(failure).RethrowExceptionToMainThread();

            // The wait allows up to five seconds, because the faulted task's continuation may post
            // from a pool thread.
            Assert.True(_fixture.MainThread.Posted.TryTake(out var rethrow, TimeSpan.FromSeconds(5)));
            // Invoking the posted action must rethrow the same exception instance, not a wrapper.
            Assert.Same(failure, Assert.Throws<InvalidOperationException>(rethrow));
        }

        [Fact]
        public void Stop_EndsTheSubscriptionAndDisposesTheContainer()
        {
            _fixture.Plugin.Dispose();

            // Setting ru-RU first means a still-live subscription would show up as a switch to
            // de-DE.
            CultureInfo.CurrentCulture = new CultureInfo("ru-RU");
            _fixture.Terminal.CultureChanged.OnNext(Tuple.Create(new CultureInfo("de-DE"), new CultureInfo("de-DE")));
            Assert.Equal("ru-RU", CultureInfo.CurrentCulture.Name);
            // The Lazy keeps the same disposed container, so its host stays unusable for the rest
            // of the process.
            Assert.Throws<ObjectDisposedException>(() => DIContainer.Instance.ServiceHost.Services.GetService(typeof(SettingsService)));
        }

        /// <summary> Last, as this plugin stays subscribed. </summary>
        [Fact]
        public void StartFailure_IsLoggedAndDoesNotThrow()
        {
            _fixture.Terminal.ThrowOnNotification = true;
            try
            {
                new Main();
            }
            finally
            {
                // The finally resets the flag even if Main throws, so the shared terminal is not
                // left failing.
                _fixture.Terminal.ThrowOnNotification = false;
            }
            Assert.Contains(_fixture.Terminal.Lines, line => line.StartsWith("error ") && line.Contains("notification failed"));
        }

        private static string[] CultureNames() => new[]
        {
            CultureInfo.CurrentCulture.Name, CultureInfo.CurrentUICulture.Name,
            CultureInfo.DefaultThreadCurrentCulture.Name, CultureInfo.DefaultThreadCurrentUICulture.Name
        };
    }
}
