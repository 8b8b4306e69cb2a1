/*
 * Exposes the inherited UnitMeasureToKeyCCConverter under this namespace and name with a public
 * parameterless constructor, adding no behavior of its own.
 */
using DalroVio.Controls.Converters;
using DalroVio.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace DalroVio.Audio.Common.Windows.Converters
{
	[ValueConversion(typeof(UnitMeasure), typeof(string), ParameterType = typeof(string))]
	public class UnitMeasureToKeyConverter : UnitMeasureToKeyCCConverter
	{
		public UnitMeasureToKeyConverter() : base() { }
	}
}
