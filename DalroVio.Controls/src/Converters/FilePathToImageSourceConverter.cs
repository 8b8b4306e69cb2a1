/*
 * Loads the image file at a string path into a frozen BitmapImage. It returns null when the value
 * is not a non-empty path to an existing file, or when loading throws.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace DalroVio.Controls.Converters
{
	public class FilePathToImageSourceConverter : IValueConverter
	{
		private FilePathToImageSourceConverter()
		{
		}

		public static FilePathToImageSourceConverter Default => Instancer._Instance;

		public static FilePathToImageSourceConverter ToImageSource => Instancer._Instance;

		private static class Instancer
		{
			static Instancer()
			{
			}

			internal static readonly FilePathToImageSourceConverter _Instance = new FilePathToImageSourceConverter();
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is string path && !string.IsNullOrEmpty(path) && File.Exists(path))
			{
				try
				{
					var bi = new BitmapImage();
					bi.BeginInit();
					// IgnoreImageCache re-reads the file even if the same URI was loaded before.
					// OnLoad reads the whole image during EndInit, so the file is not read lazily
					// later.
					bi.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
					bi.CacheOption = BitmapCacheOption.OnLoad;
					// new Uri needs an absolute path. A relative one throws UriFormatException,
					// which is caught and produces null.
					bi.UriSource = new Uri(path);
					bi.EndInit();
					// Freezing makes the bitmap read-only and usable from threads other than the
					// one that created it.
					bi.Freeze();
					return bi;
				}
				catch (Exception)
				{
					// just return null
				}
			}

			return null;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
