using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace DalroVio.WebSDK.WebApi
{
    /// <summary>
    /// Startup of the web hosts the program embeds: controllers routed by attribute, with
    /// authentication and authorization switched on by derived startups that need them.
    /// </summary>
    public abstract class BaseStartup
    {
        public IConfiguration Configuration { get; }

        protected virtual bool UseAuthentication => false;

        protected virtual bool UseAuthorization => false;

        protected BaseStartup(IConfiguration configuration)
        {
            Configuration = configuration;
        }

        public virtual void ConfigureServices(IServiceCollection services)
        {
            services.AddControllers();
        }

        public virtual void Configure(IApplicationBuilder app, IWebHostEnvironment env)
        {
            app.UseRouting();

            if (UseAuthentication)
            {
                app.UseAuthentication();
            }

            if (UseAuthorization)
            {
                app.UseAuthorization();
            }

            app.UseEndpoints(UseEndpoints);
        }

        protected virtual void UseEndpoints(IEndpointRouteBuilder endpoints)
        {
            endpoints.MapControllers();
        }
    }
}
