using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.ApplicationParts;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace DalroVio.WebSDK.WebApi
{
    /// <summary>
    /// Runs a web host with the startup <typeparamref name="TStartup"/> on BaseAddress:Port; the
    /// controllers of the startup's assembly answer on it.
    /// </summary>
    public class WebWorker<TStartup> where TStartup : BaseStartup
    {
        private readonly object m_locker = new object();
        private IHost m_host;

        public string BaseAddress { get; }

        public string Port { get; }

        public bool Running
        {
            get
            {
                lock (m_locker)
                {
                    return m_host != null;
                }
            }
        }

        public WebWorker(string baseAddress, string port)
        {
            BaseAddress = baseAddress;
            Port = port;
        }

        /// <summary>
        /// Starts the host and returns once it listens; a second call while running does nothing.
        /// </summary>
        public void StartWebServer()
        {
            lock (m_locker)
            {
                if (m_host != null)
                {
                    return;
                }

                var host = Host.CreateDefaultBuilder()
                    .ConfigureWebHostDefaults(Configure)
                    .Build();

                host.Start();
                m_host = host;
                OnStarting(host);
            }
        }

        /// <summary>
        /// Stops the host, waiting at most <paramref name="timeoutMilliseconds"/> for requests
        /// under way.
        /// </summary>
        public void StopWebServer(int timeoutMilliseconds)
        {
            IHost host;
            lock (m_locker)
            {
                host = m_host;
                m_host = null;
            }

            if (host == null)
            {
                return;
            }

            using (var cancellation = new CancellationTokenSource(timeoutMilliseconds))
            {
                host.StopAsync(cancellation.Token).GetAwaiter().GetResult();
            }
            host.Dispose();
            OnStopped();
        }

        protected virtual void Configure(IWebHostBuilder webBuilder)
        {
            webBuilder
                .UseUrls($"{BaseAddress}:{Port}")
                .ConfigureServices(services => services.AddControllers().ConfigureApplicationPartManager(manager =>
                {
                    // Only the startup's assembly: the entry program's other parts are not served here.
                    manager.ApplicationParts.Clear();
                    manager.ApplicationParts.Add(new startupAssemblyPart(typeof(TStartup).Assembly));
                }))
                .UseStartup<TStartup>();
        }

        /// <summary>
        /// The startup's assembly as the controllers' source. A WPF library also holds types whose
        /// WPF bases a host without the desktop runtime cannot load; the controllers are found
        /// among the types that do load.
        /// </summary>
        private sealed class startupAssemblyPart : ApplicationPart, IApplicationPartTypeProvider
        {
            private readonly Assembly m_assembly;

            public startupAssemblyPart(Assembly assembly)
            {
                m_assembly = assembly;
            }

            public override string Name => m_assembly.GetName().Name;

            public IEnumerable<TypeInfo> Types
            {
                get
                {
                    try
                    {
                        return m_assembly.DefinedTypes;
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        return e.Types.Where(t => t != null).Select(t => t.GetTypeInfo());
                    }
                }
            }
        }

        protected virtual void OnStarting(IHost webHost)
        {
        }

        protected virtual void OnStopped()
        {
        }
    }
}
