using DalroVio.Audio.Extensions.InstallationViews.Enums;
using DalroVio.Audio.Extensions.InstallationViews.Models;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.UIControls;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.WebViews;
using Newtonsoft.Json;
using Xunit;

namespace Armonia.Tests.InstallationViews
{
    public class InstallationViewsJsonTests
    {
        // A widget is exported with its page background; the view hash leaves its live on/off state out.
        [Fact]
        public void WidgetJson_HashTextDropsLiveStateAndKeepsLayout()
        {
            var page = new BackgroundColor { Type = BackgroundColorType.SolidColor, PrimaryColor = "#FF0000FF" };
            var widget = new OnOffControlJson { Id = 7, Name = "Power", Type = "OnOffControl", Size = 2, Value = true, BackgroundColor = BackgroundColor.ToJson(page) };

            var full = JsonConvert.SerializeObject(widget);
            var hashed = JsonConvert.SerializeObject(widget, new JsonSerializerSettings { ContractResolver = IgnoreInHashContractResolver.Instance });

            Assert.Contains("\"Value\":true", full);
            Assert.DoesNotContain("\"Value\"", hashed);
            Assert.Contains("\"PrimaryColor\":\"#FF0000FF\"", hashed);
            Assert.Contains("\"Id\":7", hashed);
        }

        // A saved page background comes back unchanged from its JSON text.
        [Fact]
        public void PageBackground_RoundTripsThroughJson()
        {
            var image = new BackgroundImage { IsBackgroundImage = true, ImageSource = "bg.png", Strech = BackgroundImageStrech.TileToFillPage, Opacity = 0.5 };
            var text = JsonConvert.SerializeObject(BackgroundImage.ToJson(image));

            var back = BackgroundImageJson.FromJson(JsonConvert.DeserializeObject<BackgroundImageJson>(text));

            Assert.True(back.IsBackgroundImage);
            Assert.Equal("bg.png", back.ImageSource);
            Assert.Equal(BackgroundImageStrech.TileToFillPage, back.Strech);
            Assert.Equal(0.5, back.Opacity);
        }
    }
}
