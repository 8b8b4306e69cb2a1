using Common.Logger;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ServiceServer
{
    /// <summary>
    /// The service server: answers on the service server port whether the service keeps its host
    /// process running.
    /// </summary>
    public class Startup
    {
        /// <summary>
        /// Listens on 127.0.0.1 at the given port and blocks until the server stops, so the caller
        /// runs it on its own thread. GET /status answers {"running":true|false}.
        /// </summary>
        public static void Start(int port)
        {
            WebApplication app = WebApplication.CreateBuilder().Build();
            app.MapGet("/status", () => Results.Json(new { running = FixedInstallationServiceStandalone.FixedInstallationServiceStandalone.running }));

            Logger.TraceInfo("Service server listening on port " + port);
            app.Run("http://127.0.0.1:" + port);
        }
    }
}
