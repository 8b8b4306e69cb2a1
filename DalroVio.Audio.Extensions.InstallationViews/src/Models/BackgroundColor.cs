using DalroVio.Audio.Extensions.InstallationViews.Enums;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.WebViews;

namespace DalroVio.Audio.Extensions.InstallationViews.Models
{
    /// <summary>
    /// Background colour of a page: its type and the RGBA hex colours.
    /// </summary>
    public class BackgroundColor
    {
        public BackgroundColorType Type { get; set; }
        public string PrimaryColor { get; set; }
        public string SecondaryColor { get; set; }

        public static BackgroundColorJson ToJson(BackgroundColor obj)
        {
            return new BackgroundColorJson
            {
                Type = obj.Type,
                PrimaryColor = obj.PrimaryColor,
                SecondaryColor = obj.SecondaryColor
            };
        }
    }
}
