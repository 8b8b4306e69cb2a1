// Stand-in for Divelements.SandRibbon.GalleryButton: a ribbon button backed by a gallery of items.
using System.Windows;
using System.Windows.Controls;

namespace Divelements.SandRibbon
{
    public class GalleryButton : Button
    {
        public static readonly DependencyProperty GalleryProperty =
            DependencyProperty.Register("Gallery", typeof(ItemsControl), typeof(GalleryButton), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// The gallery the button shows.
        /// </summary>
        public ItemsControl Gallery
        {
            get { return (ItemsControl)GetValue(GalleryProperty); }
            set { SetValue(GalleryProperty, value); }
        }
    }
}
