using DalroVio.Audio.Extensions.InstallationViews.Server.Controllers;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Armonia.Tests.InstallationViews
{
    public class InstallationViewsServerTests
    {
        // 010-rest: GET settings tells the web client the websocket and server ports and the API version, as JSON.
        [Fact]
        public async Task Settings_GivesPortsAndApiVersionAsJson()
        {
            var result = await new RootController().GetSettings();

            var content = Assert.IsType<ContentResult>(result);
            Assert.Equal("application/json", content.ContentType);
            var json = JObject.Parse(content.Content);
            Assert.Equal(40404, (int)json["wsPort"]);
            Assert.Equal(40403, (int)json["ssePort"]);
            Assert.Equal(1, (int)json["api_minor"]);
        }
    }
}
