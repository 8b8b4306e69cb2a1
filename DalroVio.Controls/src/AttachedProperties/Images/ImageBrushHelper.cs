/*
 * Lets XAML give an ImageBrush its image as a Uri. Each change of the attached value builds a
 * BitmapImage from that Uri and assigns it to the brush's ImageSource. A load that throws is
 * logged, and the brush is left with no image instead of the exception propagating.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;

namespace DalroVio.Controls.AttachedProperties.Images
{
   public static class ImageBrushHelper
   {
      public static readonly DependencyProperty SafeUriImageSourceProperty =
        DependencyProperty.RegisterAttached("SafeUriImageSource",
                                            typeof(Uri),
                                            typeof(ImageBrushHelper),
                                            new PropertyMetadata(null, OnSafeUriImageSourceChanged));
      private static void OnSafeUriImageSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
      {
         ImageSource imageSource;
         // A null or non-Uri new value takes the else branch and clears the brush's image.
         if (e.NewValue is Uri sourceUri)
         {
            try
            {
               var image = new BitmapImage();
               image.BeginInit();
               image.UriSource = sourceUri;
               // Color profiles embedded in the file are ignored while the bitmap is created.
               image.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
               image.EndInit();
               imageSource = image;
            }
            catch (Exception ex)
            {
               // Errors thrown from BeginInit through EndInit end here, and the brush then gets
               // null, the same result as clearing the Uri.
               LogManager.WriteError(ex.GetLogMessage("Can't load bitmap image"));
               imageSource = null;
            }
         }
         else
         {
            imageSource = null;
         }

         ((ImageBrush)d).ImageSource = imageSource;
      }
      public static void SetSafeUriImageSource(ImageBrush element, Uri value)
      {
         element.SetValue(SafeUriImageSourceProperty, value);
      }
      public static Uri GetSafeUriImageSource(ImageBrush element)
      {
         return (Uri)element.GetValue(SafeUriImageSourceProperty);
      }
   }
}
