using DalroVio.Audio.Extensions.InstallationViews.Enums;

namespace DalroVio.Audio.Extensions.InstallationViews.Models.Json.WebViews
{
    /// <summary>
    /// Saved form of a page background image: whether one is shown, its file, how it fills the
    /// page and its opacity.
    /// </summary>
    public class BackgroundImageJson
    {
        public bool IsBackgroundImage { get; set; }
        public string ImageSource { get; set; }
        public BackgroundImageStrech Strech { get; set; }
        public double Opacity { get; set; }

        public static BackgroundImage FromJson(BackgroundImageJson json)
        {
            return new BackgroundImage
            {
                IsBackgroundImage = json.IsBackgroundImage,
                ImageSource = json.ImageSource,
                Strech = json.Strech,
                Opacity = json.Opacity
            };
        }
    }
}
