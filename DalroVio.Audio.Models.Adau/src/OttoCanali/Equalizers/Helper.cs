using System.Windows;
using System.Windows.Controls;
using DalroVio.Graphics;

namespace DalroVio.Audio.Models.Adau.OttoCanali.Equalizers
{
    /// <summary>
    /// Attached LocalizedHeader: "Assembly/Resources:Key" names a string of an assembly's embedded resources
    /// (DalroVio.Audio.Models.Adau.UI's OttoCanali details tabs); the header of the tab (any headered control) is set to that string, or to
    /// the key where the resources do not hold it.
    /// </summary>
    public static class Helper
    {
        public static readonly DependencyProperty LocalizedHeaderProperty =
            DependencyProperty.RegisterAttached("LocalizedHeader", typeof(string), typeof(Helper), new PropertyMetadata(null, OnLocalizedHeaderChanged));

        public static string GetLocalizedHeader(DependencyObject obj)
        {
            return (string)obj.GetValue(LocalizedHeaderProperty);
        }

        public static void SetLocalizedHeader(DependencyObject obj, string value)
        {
            obj.SetValue(LocalizedHeaderProperty, value);
        }

        private static void OnLocalizedHeaderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is HeaderedContentControl control)
            {
                control.Header = Resolve((string)e.NewValue);
            }
        }

        /// <summary>
        /// "DalroVio.Audio.Models.Adau.UI/ResourcesAdau:GeneralTabHeader" reads GeneralTabHeader of the
        /// ResourcesAdau resources of that assembly; text without '/' or ':' is shown as it is.
        /// </summary>
        private static string Resolve(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            int slash = text.IndexOf('/');
            int colon = text.IndexOf(':', slash + 1);
            if (slash < 0 || colon < 0)
                return text;

            return ResourceString.GetString(text.Substring(0, slash), text.Substring(slash + 1, colon - slash - 1), text.Substring(colon + 1));
        }
    }
}
