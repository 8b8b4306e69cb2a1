/*
 * Serialized viewport with device, height, orientation and width. FromJson passes these to the
 * view model constructor in the order device, width, height, orientation, which differs from the
 * property order here.
 */
using System.Windows.Controls;
using DalroVio.Audio.Extensions.InstallationViews.Enums;

using VMViewportSize = DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls.ViewportSize;

namespace DalroVio.Audio.Extensions.InstallationViews.Models.Json.WebViews
{
    public class ViewportSizeJson
    {
        public ViewportDevice Device { get; set; }
        public double Height { get; set; }
        public Orientation Orientation { get; set; }
        public double Width { get; set; }

        public static VMViewportSize FromJson(ViewportSizeJson json)
        {
            return new VMViewportSize(json.Device, json.Width, json.Height, json.Orientation);
        }
    }
}
