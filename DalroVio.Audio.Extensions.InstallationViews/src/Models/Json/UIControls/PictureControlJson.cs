/*
 * Placed image control that holds a width, a height, an image URL and an opacity, on top of the
 * common layout fields.
 */
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.Generics;

namespace DalroVio.Audio.Extensions.InstallationViews.Models.Json.UIControls
{
    public class PictureControlJson : BaseUIControlJson
    {
        public double Width { get; set; }
        public double Height { get; set; }
        public string ImageUrl { get; set; }
        public double Opacity { get; set; }
    }
}
