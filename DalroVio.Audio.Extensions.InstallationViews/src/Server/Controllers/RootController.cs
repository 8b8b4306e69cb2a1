/*
 * Answers GET settings with constant values: wsPort, ssePort and api_minor. They are serialized
 * from an anonymous object, so its property names become the response keys.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using DalroVio.WebSDK.WebApi.Controllers;
using System.Threading.Tasks;

namespace DalroVio.Audio.Extensions.InstallationViews.Server.Controllers
{
    [Route("")]
    public class RootController : BaseApiController
    {
        [HttpGet("settings")]
        public async Task<IActionResult> GetSettings()
        {
            var obj = new
            {
                wsPort = 40404,
                ssePort = 40403u,
                api_minor = 1,
            };

            return OkResult(obj);
        }
    }
}
