/*
 * Configures the web host with controllers that bind JSON case-insensitively. A middleware
 * rewrites any path under /webapp/views to /webapp/, and a file server answers /webapp from the
 * plugin's temporary client folder. The rewrite is registered before the file server so rewritten
 * requests reach it. Default files let /webapp/ resolve to the folder's default document. API
 * controllers are routed under iv/views/{controller}/action/{id?}.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using DalroVio.WebSDK.WebApi;

namespace DalroVio.Audio.Extensions.InstallationViews.Server
{
    public class Startup : BaseStartup
    {
        #region Ctor

        public Startup(IConfiguration configuration)
            : base(configuration)
        { }

        #endregion Ctor

        #region Methods

        public override void ConfigureServices(IServiceCollection services)
        {
            services.AddControllers().AddJsonOptions(x =>
            {
                x.JsonSerializerOptions.PropertyNameCaseInsensitive = true;
            });
        }

        public override void Configure(IApplicationBuilder app, IWebHostEnvironment env)
        {
            base.Configure(app, env);

            app.Use((context, next) =>
            {
                // The prefix match is case-sensitive, so /webapp/views/zones/3 is served as
                // /webapp/.
                if (context.Request.Path.Value.StartsWith("/webapp/views"))
                {
                    context.Request.Path = new PathString("/webapp/");
                }
                return next();
            });

            string pluginWebAppPath = InstallationViewsPlugin.GetTempWebClientFolder();
            PhysicalFileProvider webAppPhysicalProvider = new PhysicalFileProvider(pluginWebAppPath);

            // ServeUnknownFileTypes lets files with unmapped extensions be served instead of
            // failing with 404.
            app.UseFileServer(new FileServerOptions
            {
                EnableDefaultFiles = true,
                RequestPath = new PathString("/webapp"),
                FileProvider = webAppPhysicalProvider,
                StaticFileOptions =
                {
                    ServeUnknownFileTypes = true
                }
            });
        }

        protected override void UseEndpoints(IEndpointRouteBuilder endpoints)
        {
            endpoints.MapControllerRoute(name: "DefaultApi",
                pattern: "iv/views/{controller}/action/{id?}");
        }

        #endregion Methods
    }
}
