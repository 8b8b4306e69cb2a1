/*
 * Configures the ASP.NET Core host for the operator view web app. ConfigureServices registers CORS
 * and SignalR, and makes BasicAuthenticationHandler the default authentication scheme with default
 * options. It also registers a scoped IUserService, so each request gets its own instance for the
 * handler, and controllers whose JSON uses camel case. Configure adds CORS and static file serving
 * on top of the base pipeline. UseEndpoints maps the SignalR hub alongside the base endpoints.
 * Static files come from Plugins/Web/WebApp under the content root, or from the bundle's resources
 * on macOS.
 */
using System;

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.AspNetCore.Http;

using DalroVio.WebSDK.WebApi;
using DalroVio.Audio.Extensions.OperatorView.Web.OAuth;

using Caliburn.Micro;
using DalroVio.Interfaces;
using DalroVio.Utilities;
using DalroVio.Diagnostics.Logging;
using LogManager = DalroVio.Diagnostics.Logging.LogManager;
using System.IO;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.FileProviders;
using Microsoft.AspNetCore.Mvc;
using System.Text.Json;
using Microsoft.AspNetCore.Routing;
using DalroVio.Extensions;

namespace DalroVio.Audio.Extensions.OperatorView.Web
{
    public class Startup : BaseStartup
    {
        public static string PublicClientId { get; }

        static Startup()
        {
            PublicClientId = "self";
        }       

        protected override bool UseAuthentication => true;

        protected override bool UseAuthorization => true;

        public Startup(IConfiguration configuration) : base(configuration)
        {
        }

        public override void Configure(IApplicationBuilder app, IWebHostEnvironment env)
        {
            base.Configure(app, env);

            app.UseCors(x => x.AllowCredentials().AllowAnyHeader().AllowAnyMethod());

            var webFolder = Path.Combine(env.ContentRootPath, "Plugins", "Web", "WebApp");

            if (!Directory.Exists(webFolder))
            {
                // The bundle fallback applies only to a bundled app on macOS. Otherwise the
                // original path is kept and passed to the file provider unchanged.
                if (OperatingSystem.IsMacOS())
                {
                    var appInfo = IoC.Get<IApplicationInfo>();
                    var bundleInfo = appInfo.MacOSBundleInfo;
                    if (bundleInfo.IsBundled())
                    {
                        bundleInfo = appInfo.MacOSBundleInfo;
                        webFolder = Path.Combine(bundleInfo.ResourcesDirectory, "Web", "WebApp");
                    }
                }
            }

            LogManager.WriteTrace($"OperatorView web static files loaded from '{webFolder}'");

            // An empty request path serves the folder at the site root. UseFileServer also serves
            // default documents such as index.html for directory requests.
            app.UseFileServer(new FileServerOptions
            {
                RequestPath = PathString.Empty,
                FileProvider = new PhysicalFileProvider(webFolder),
            });
        }

        protected override void UseEndpoints(IEndpointRouteBuilder endpoints)
        {
            base.UseEndpoints(endpoints);

            // Web clients connect here to receive the broadcasts sent through OwWebHubWrapper.
            endpoints.MapHub<OwWebHub>("/signalr");
        }

        public override void ConfigureServices(IServiceCollection services)
        {
            services.AddCors();

            services.AddSignalR();

            // configure basic authentication 
            services.AddAuthentication(BasicAuthenticationHandler.DEFAULT_SCHEME)
                .AddScheme<AuthenticationSchemeOptions, BasicAuthenticationHandler>(BasicAuthenticationHandler.DEFAULT_SCHEME, null);

            // configure DI for application services
            services.AddScoped<IUserService, UserService>();

            // Camel case writes a property named IsWebAppLocked as isWebAppLocked in JSON
            // responses.
            services.AddControllers().AddJsonOptions(
                x => x.JsonSerializerOptions.PropertyNamingPolicy = JsonNamingPolicy.CamelCase
            );
        }
    }
}
