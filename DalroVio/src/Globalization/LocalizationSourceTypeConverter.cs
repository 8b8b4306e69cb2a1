/*
 * Converts LocalizationSource values to and from strings shaped like "TableName @ AssemblyName",
 * the same text LocalizationSource.ToString produces, so a source can round-trip through text; any
 * other source or destination type goes to the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using DalroVio.Utilities;

namespace DalroVio.Globalization
{
	public class LocalizationSourceTypeConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return typeof(string).IsAssignableFrom(sourceType) || base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return typeof(string).IsAssignableFrom(destinationType) || base.CanConvertTo(context, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// Convert following this syntax "TableName @ AssemblyName"
			string source = value as string;
			if (string.IsNullOrEmpty(source)) 
			{
				return base.ConvertFrom(context, culture, value);
			}
			
			// With empty entries dropped, "Strings @ MyApp" splits into "Strings " and " MyApp",
			// while "A@B@C" or "@MyApp" give a part count other than two and fall through to the
			// exception.
			var split = source.Split(new[] {'@'}, StringSplitOptions.RemoveEmptyEntries);
			if (split.Length == 2)
			{
				string assemblyName = split[1].Trim();
				string tableName = split[0].Trim();

				// Whitespace-only sides trim to empty and are rejected here, so they end in
				// InvalidOperationException rather than the constructor's ArgumentException.
				if (!string.IsNullOrEmpty(assemblyName) && !string.IsNullOrEmpty(tableName))
				{
					return new LocalizationSource(assemblyName, tableName);
				}
			}
			
			// Eventually throw an Exception
			throw new InvalidOperationException($"The string '{source}' does not represent a valid {typeof (LocalizationSource)} object");
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (!typeof(string).IsAssignableFrom(destinationType)) 
			{
				return base.ConvertTo(context, culture, value, destinationType);
			}

			return value == null ? null : value.ToString();
		}
	}
}
