using DalroVio.Audio.Extensions.InstallationViews.Server.Controllers;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Armonia.Tests.InstallationViews
{
    public class InstallationViewsLimitTests
    {
        static async Task<JObject> Json(Task<IActionResult> call) => JObject.Parse(Assert.IsType<ContentResult>(await call).Content);

        // GET limit/source/all/gain gives the web client a 0..+15 dB (linear) default and no per-source list.
        [Fact]
        public async Task AllSourcesLimit_DefaultsToFifteenDbBoost()
        {
            var json = await Json(new LimitController().GetAllSourcesGainLimit());

            Assert.Equal(0d, (double)json["DefaultLimit"]["Min"]);
            Assert.Equal(Math.Pow(10, 15 / 20d), (double)json["DefaultLimit"]["Max"], 9);
            Assert.Empty((JArray)json["Limits"]);
        }

        // Per-kind defaults: sources and speakers may boost 15 dB, zones and subzones stop at unity.
        [Theory]
        [InlineData("source", 15d)]
        [InlineData("speaker", 15d)]
        [InlineData("zone", 0d)]
        [InlineData("subzone", 0d)]
        public async Task KindDefault_MaxMatchesKind(string kind, double maxDb)
        {
            var c = new LimitController();
            var call = kind switch
            {
                "source" => c.GetSourceGainLimit(3),
                "speaker" => c.GetSpeakerGainLimit(3),
                "zone" => c.GetZoneGainLimit(),
                _ => c.GetSubZoneGainLimit(),
            };
            var json = await Json(call);

            Assert.Equal(0d, (double)json["Min"]);
            Assert.Equal(Math.Pow(10, maxDb / 20d), (double)json["Max"], 9);
        }
    }
}
