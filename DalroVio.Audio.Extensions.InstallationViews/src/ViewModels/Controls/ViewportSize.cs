using System.Collections.Generic;
using System.Windows.Controls;
using DalroVio.Audio.Extensions.InstallationViews.Enums;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.WebViews;
using DalroVio.BaseImplementations;

namespace DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls
{
    /// <summary>
    /// Target device, size and orientation of a web view's viewport; the property editor changes
    /// them one by one, so each change is notified.
    /// </summary>
    public class ViewportSize : PropertyChangedBase
    {
        /// <summary>
        /// Default size and orientation of each device's screen (CSS pixels), the one a view takes
        /// when its device is chosen. No source gives them: they are the devices' common viewport
        /// sizes. Custom has no default.
        /// </summary>
        public static readonly IReadOnlyDictionary<ViewportDevice, ViewportSize> Available = new Dictionary<ViewportDevice, ViewportSize>
        {
            [ViewportDevice.GalaxyS7S8S9Note8] = new ViewportSize(ViewportDevice.GalaxyS7S8S9Note8, 360, 740, Orientation.Vertical),
            [ViewportDevice.GalaxyS8PlusS9Plus] = new ViewportSize(ViewportDevice.GalaxyS8PlusS9Plus, 412, 846, Orientation.Vertical),
            [ViewportDevice.GalaxyTab] = new ViewportSize(ViewportDevice.GalaxyTab, 800, 1280, Orientation.Vertical),
            [ViewportDevice.GenericAndroid] = new ViewportSize(ViewportDevice.GenericAndroid, 360, 640, Orientation.Vertical),
            [ViewportDevice.GenericIpad] = new ViewportSize(ViewportDevice.GenericIpad, 768, 1024, Orientation.Vertical),
            [ViewportDevice.HuaweiP20] = new ViewportSize(ViewportDevice.HuaweiP20, 360, 748, Orientation.Vertical),
            [ViewportDevice.HuaweiP20Lite] = new ViewportSize(ViewportDevice.HuaweiP20Lite, 360, 760, Orientation.Vertical),
            [ViewportDevice.HuaweiP8P9P10] = new ViewportSize(ViewportDevice.HuaweiP8P9P10, 360, 640, Orientation.Vertical),
            [ViewportDevice.IpadPro11Inch] = new ViewportSize(ViewportDevice.IpadPro11Inch, 834, 1194, Orientation.Vertical),
            [ViewportDevice.IpadPro12Inch] = new ViewportSize(ViewportDevice.IpadPro12Inch, 1024, 1366, Orientation.Vertical),
            [ViewportDevice.Iphone11PromaxXr] = new ViewportSize(ViewportDevice.Iphone11PromaxXr, 414, 896, Orientation.Vertical),
            [ViewportDevice.Iphone11ProX] = new ViewportSize(ViewportDevice.Iphone11ProX, 375, 812, Orientation.Vertical),
            [ViewportDevice.Iphone8] = new ViewportSize(ViewportDevice.Iphone8, 375, 667, Orientation.Vertical),
            [ViewportDevice.Iphone8Plus] = new ViewportSize(ViewportDevice.Iphone8Plus, 414, 736, Orientation.Vertical),
            [ViewportDevice.MacBook] = new ViewportSize(ViewportDevice.MacBook, 1440, 900, Orientation.Horizontal),
            [ViewportDevice.Pixel1And2] = new ViewportSize(ViewportDevice.Pixel1And2, 411, 731, Orientation.Vertical),
            [ViewportDevice.Pixel3] = new ViewportSize(ViewportDevice.Pixel3, 393, 786, Orientation.Vertical),
            [ViewportDevice.Pixel4] = new ViewportSize(ViewportDevice.Pixel4, 393, 830, Orientation.Vertical),
            [ViewportDevice.Redmi3And4Note3And4] = new ViewportSize(ViewportDevice.Redmi3And4Note3And4, 360, 640, Orientation.Vertical),
            [ViewportDevice.RedmiNote5] = new ViewportSize(ViewportDevice.RedmiNote5, 393, 786, Orientation.Vertical),
            [ViewportDevice.Screen15Inch] = new ViewportSize(ViewportDevice.Screen15Inch, 1366, 768, Orientation.Horizontal),
            [ViewportDevice.Screen20Inch] = new ViewportSize(ViewportDevice.Screen20Inch, 1600, 900, Orientation.Horizontal),
            [ViewportDevice.Screen22Inch] = new ViewportSize(ViewportDevice.Screen22Inch, 1920, 1080, Orientation.Horizontal),
            [ViewportDevice.SurfacePro] = new ViewportSize(ViewportDevice.SurfacePro, 1368, 912, Orientation.Horizontal),
        };

        private ViewportDevice m_device;
        private double m_width;
        private double m_height;
        private Orientation m_orientation;

        public ViewportSize(ViewportDevice device, double width, double height, Orientation orientation)
        {
            m_device = device;
            m_width = width;
            m_height = height;
            m_orientation = orientation;
        }

        /// <summary>
        /// Copies another viewport, so a view never shares (and edits) the one it was made from.
        /// </summary>
        public ViewportSize(ViewportSize other)
            : this(other.Device, other.Width, other.Height, other.Orientation)
        { }

        public ViewportDevice Device
        {
            get => m_device;
            set
            {
                if (m_device == value) { return; }
                m_device = value;
                OnPropertyChanged(nameof(Device));
            }
        }

        public double Width
        {
            get => m_width;
            set
            {
                if (m_width == value) { return; }
                m_width = value;
                OnPropertyChanged(nameof(Width));
            }
        }

        public double Height
        {
            get => m_height;
            set
            {
                if (m_height == value) { return; }
                m_height = value;
                OnPropertyChanged(nameof(Height));
            }
        }

        public Orientation Orientation
        {
            get => m_orientation;
            set
            {
                if (m_orientation == value) { return; }
                m_orientation = value;
                OnPropertyChanged(nameof(Orientation));
            }
        }

        public static ViewportSizeJson ToJson(ViewportSize obj)
        {
            return new ViewportSizeJson
            {
                Device = obj.Device,
                Width = obj.Width,
                Height = obj.Height,
                Orientation = obj.Orientation
            };
        }
    }
}
