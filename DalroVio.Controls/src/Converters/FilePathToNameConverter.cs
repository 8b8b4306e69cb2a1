/*
 * Reduces a string path to its file name, optionally without the extension. Values that are not
 * strings yield Binding.DoNothing.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
	public class FilePathToNameConverter : IValueConverter
	{
		public const string WITHOUT_EXTENSION = "withoutExtension";

		private FilePathToNameConverter()
		{
		}

		public static FilePathToNameConverter Default => Instancer._Instance;

		private static class Instancer
		{
			static Instancer()
			{
			}

			internal static readonly FilePathToNameConverter _Instance = new FilePathToNameConverter();
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is string path)
			{
				// Object equality matches a string parameter by value and case. For "C:\a\b.txt"
				// this returns "b", and otherwise "b.txt".
				if (Equals(parameter, WITHOUT_EXTENSION))
				{
					return Path.GetFileNameWithoutExtension(path);
				}

				return Path.GetFileName(path);
			}

			return Binding.DoNothing;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException("Cannot convert back a file name, to a valid path");
		}
	}
}
