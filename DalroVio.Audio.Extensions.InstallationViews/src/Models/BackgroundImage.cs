using DalroVio.Audio.Extensions.InstallationViews.Enums;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.WebViews;

namespace DalroVio.Audio.Extensions.InstallationViews.Models
{
    /// <summary>
    /// Background image of a page: whether one is shown, its file, how it fills the page and its
    /// opacity.
    /// </summary>
    public class BackgroundImage
    {
        public bool IsBackgroundImage { get; set; }
        public string ImageSource { get; set; }
        public BackgroundImageStrech Strech { get; set; }
        public double Opacity { get; set; }

        public static BackgroundImageJson ToJson(BackgroundImage obj)
        {
            return new BackgroundImageJson
            {
                IsBackgroundImage = obj.IsBackgroundImage,
                ImageSource = obj.ImageSource,
                Strech = obj.Strech,
                Opacity = obj.Opacity
            };
        }
    }
}
