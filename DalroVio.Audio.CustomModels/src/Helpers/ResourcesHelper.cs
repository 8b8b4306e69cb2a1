using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DalroVio.Entities;

namespace DalroVio.Audio.CustomModels.Helpers
{
    /// <summary>
    /// Builds the WPF resources of custom models: XAML dictionaries and image data templates.
    /// </summary>
    public static class ResourcesHelper
    {
        /// <summary>
        /// Reads a XAML file; relative URIs inside it resolve against the file's folder. Returns
        /// null when the root is not a ResourceDictionary.
        /// </summary>
        public static ResourceDictionary LoadResourceDictionary(string xamlPath)
        {
            using (FileStream stream = File.OpenRead(xamlPath))
            {
                ParserContext context = new ParserContext { BaseUri = new Uri(Path.GetFullPath(xamlPath), UriKind.Absolute) };
                return XamlReader.Load(stream, context) as ResourceDictionary;
            }
        }

        /// <summary>
        /// Creates a data template for the model showing its image. Returns null when the image
        /// file does not exist. Width, height and stretch apply only when they parse.
        /// </summary>
        public static DataTemplate CreateModelDataTemplateFromImage(CustomModelImage image, IEntityModel model, string basePath)
        {
            string imagePath = DalroVio.IO.Path.NormalizeSeparators(image.Source);
            if (!Path.IsPathRooted(imagePath))
            {
                imagePath = Path.Combine(basePath, imagePath);
            }

            if (!File.Exists(imagePath))
            {
                return null;
            }

            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.UriSource = new Uri(Path.GetFullPath(imagePath), UriKind.Absolute);
            bitmap.EndInit();
            bitmap.Freeze();

            FrameworkElementFactory imageFactory = new FrameworkElementFactory(typeof(Image));
            imageFactory.SetValue(Image.SourceProperty, bitmap);
            imageFactory.SetValue(FrameworkElement.ToolTipProperty, model.Name);

            if (double.TryParse(image.Width, NumberStyles.Float, CultureInfo.InvariantCulture, out double width))
            {
                imageFactory.SetValue(FrameworkElement.WidthProperty, width);
            }

            if (double.TryParse(image.Height, NumberStyles.Float, CultureInfo.InvariantCulture, out double height))
            {
                imageFactory.SetValue(FrameworkElement.HeightProperty, height);
            }

            if (Enum.TryParse(image.Stretch, true, out Stretch stretch))
            {
                imageFactory.SetValue(Image.StretchProperty, stretch);
            }

            DataTemplate template = new DataTemplate(model.GetType()) { VisualTree = imageFactory };
            template.Seal();
            return template;
        }
    }
}
