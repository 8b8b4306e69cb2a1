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
