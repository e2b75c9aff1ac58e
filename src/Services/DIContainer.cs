using System;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace Resto.Front.Api.SOP597.Services
{
    /// <summary>
    /// One container per process; the host is built on first access and disposed with the container.
    /// </summary>
    internal sealed class DIContainer : IDisposable
    {
        private static readonly Lazy<DIContainer> _instance = new Lazy<DIContainer>(() => new DIContainer());

        internal static DIContainer Instance => _instance.Value;

        internal IHost ServiceHost { get; }

        private DIContainer()
        {
            ServiceHost = new HostBuilder()
                .ConfigureServices(services => services.AddSingleton<SettingsService>())
                .Build();
        }

        public void Dispose()
        {
            ServiceHost.Dispose();
        }
    }
}
