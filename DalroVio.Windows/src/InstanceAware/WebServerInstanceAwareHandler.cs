/*
 * Lets a later launch of the application pass its command-line arguments to the running instance
 * over HTTP on the loopback address. The first instance starts an instanceAwareWebWorker on the
 * given port and registers this handler in the web host's services. Later instances PUT their
 * arguments as JSON to /instance/signal-new on that port. The outer class does this directly over
 * BaseInstanceAwareHandler. The nested Windows class does the same under
 * WindowsInstanceAwareHandler, whose sealed NotifyPriorInstance adds named-event waits around
 * NotifyPriorInstanceCore.
 */
using System;
using System.Net.Http;
using System.Text;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

using Newtonsoft.Json;

using DalroVio.Utilities;
using DalroVio.WebSDK.WebApi;

namespace DalroVio.Windows.InstanceAware
{
    public class WebServerInstanceAwareHandler : BaseInstanceAwareHandler
    {
        public class Windows : WindowsInstanceAwareHandler
        {
            private readonly uint m_serviceHostPort;
            private instanceAwareWebWorker m_serviceHost;

            public Windows(bool isGlobal, string id, uint serviceHostPort) : base(isGlobal, id)
            {
                m_serviceHostPort = serviceHostPort;
            }

            protected override void DisposeInstanceNotifier()
            {
                // Stop failures are ignored and the finally block always clears the field, so a
                // later call does nothing.
                try { m_serviceHost?.StopWebServer(WEB_SERVER_STOP_TIMEOUT); }
                catch (Exception) { /* assume stopped */ }
                finally { m_serviceHost = null; }
            }

            protected override void InitializeInstanceNotifier()
            {
                m_serviceHost = new instanceAwareWebWorker(LOCAL_ADDRESS, m_serviceHostPort.ToString(), this);
                m_serviceHost.StartWebServer();
            }

            protected override bool NotifyPriorInstanceCore(string[] args)
            {
                using HttpClient client = HttpClientFactory.Create();

                HttpResponseMessage result = client.PutAsync(
                    $"{LOCAL_ADDRESS}:{m_serviceHostPort}/instance/signal-new",
                    new StringContent(JsonConvert.SerializeObject(args), Encoding.UTF8, "application/json")
                ).GetAwaiter().GetResult();

                if (!result.IsSuccessStatusCode)
                    return false;

                return true;
            }
        }

        private const string LOCAL_ADDRESS = "http://127.0.0.1";

        private const int WEB_SERVER_STOP_TIMEOUT = 10_000;

        private readonly uint m_serviceHostPort;
        private instanceAwareWebWorker m_serviceHost;

        public WebServerInstanceAwareHandler(bool isGlobal, string id, uint serviceHostPort) : base(isGlobal, id)
        {
            m_serviceHostPort = serviceHostPort;
        }

        protected override void DisposeInstanceNotifier()
        {
            try { m_serviceHost?.StopWebServer(WEB_SERVER_STOP_TIMEOUT); }
            catch (Exception) { /* assume stopped */ }
            finally { m_serviceHost = null; }
        }

        protected override void InitializeInstanceNotifier()
        {
            m_serviceHost = new instanceAwareWebWorker(LOCAL_ADDRESS, m_serviceHostPort.ToString(), this);
            m_serviceHost.StartWebServer();
        }

        /// <summary>
        /// Unlike the Windows variant, nothing here catches a failed request, so for example a
        /// refused connection throws out of this method instead of returning false.
        /// </summary>
        protected override bool NotifyPriorInstance(string[] args)
        {
            using HttpClient client = HttpClientFactory.Create();

            HttpResponseMessage result = client.PutAsync($"{LOCAL_ADDRESS}:{m_serviceHostPort}/instance/signal-new",
                                                         new StringContent(JsonConvert.SerializeObject(args), Encoding.UTF8, "application/json")).GetAwaiter().GetResult();

            if (!result.IsSuccessStatusCode)
                return false;

            return true;
        }

        /// <summary>
        /// Adds nothing to BaseStartup. It supplies the concrete startup type that WebWorker takes
        /// as its type argument.
        /// </summary>
        private class instanceAwareStartup : BaseStartup
        {
            public instanceAwareStartup(IConfiguration configuration) : base(configuration)
            {
            }
        }

        private class instanceAwareWebWorker : WebWorker<instanceAwareStartup>
        {
            private readonly BaseInstanceAwareHandler m_handler;

            public instanceAwareWebWorker(string baseAddress, string port, BaseInstanceAwareHandler handler) : base(baseAddress, port)
            {
                m_handler = handler;
            }

            protected override void Configure(Microsoft.AspNetCore.Hosting.IWebHostBuilder webBuilder)
            {
                // The service type is inferred from the field as BaseInstanceAwareHandler, so the
                // host resolves the handler under that type. The registration happens before
                // base.Configure runs.
                webBuilder.ConfigureServices(x => x.AddSingleton(m_handler));

                base.Configure(webBuilder);
            }
        }
    }
}
