using DalroVio.Audio.Extensions.InstallationViews.Enums;

namespace DalroVio.Audio.Extensions.InstallationViews.Models.Json.WebViews
{
    /// <summary>
    /// Saved form of a background colour: its type and the RGBA hex colours.
    /// </summary>
    public class BackgroundColorJson
    {
        public BackgroundColorType Type { get; set; }
        public string PrimaryColor { get; set; }
        public string SecondaryColor { get; set; }

        public static BackgroundColor FromJson(BackgroundColorJson json)
        {
            return new BackgroundColor
            {
                Type = json.Type,
                PrimaryColor = json.PrimaryColor,
                SecondaryColor = json.SecondaryColor
            };
        }
    }
}
