/*
 * Holds several WPF binding converters. Two of them hand a string and a comparison parameter to a
 * shared base class that returns a boolean, and one of those turns the boolean into a Visibility.
 * A third reports whether a model supports InstSys, and a fourth colours a temperature state. Each
 * exposes preset instances held as static readonly fields in a nested Instancer class. Private
 * constructors limit each converter to those presets.
 */
using DalroVio.Controls.Converters;
using System;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;

namespace DalroVio.Audio.Common.Windows.Converters
{
#pragma warning disable CS8765 // El tipo del parámetro 'targetType' del método permite valores NULL que no son aceptados (posiblemente se deba a no aceptar valores NULL en la implementación de 'IValueConverter' subyacente).
	/// <summary>
	/// This converter works with <see cref="System.String" /> type and
	/// check the length of the string (not the string length)
	/// and <see cref="Int32"/> or <see cref="Int64"/> as number.
	/// To measure bytes lenght is not the same as string length!!!
	/// Use <see cref="Encoding.UTF8"/>
	/// </summary>
	public class StringBytesCountToBooleanConverter : BaseStringBytesCountToBooleanConverter
	{
		/// <summary>
		/// Each preset is a shared instance tied to one base Operation, so XAML picks the
		/// comparison by choosing the property.
		/// </summary>
		public static StringBytesCountToBooleanConverter GreaterThan { get => Instancer._GreaterThan; }
		public static StringBytesCountToBooleanConverter GreaterEqualThan { get => Instancer._GreaterEqualThan; }
		public static StringBytesCountToBooleanConverter LessThan { get => Instancer._LessThan; }
		public static StringBytesCountToBooleanConverter LessEqualThan { get => Instancer._LessEqualThan; }
		public static StringBytesCountToBooleanConverter Equal { get => Instancer._Equal; }
		public static StringBytesCountToBooleanConverter NotEqual { get => Instancer._NotEqual; }
		public static StringBytesCountToBooleanConverter InRange { get => Instancer._InRange; }
		public static StringBytesCountToBooleanConverter OutRange { get => Instancer._OutRange; }
		public static StringBytesCountToBooleanConverter InRangeStrict { get => Instancer._InRangeStrict; }
		public static StringBytesCountToBooleanConverter OutRangeStrict { get => Instancer._OutRangeStrict; }

		/// <summary>
		/// The nested static class builds each instance once for the process, and the public
		/// properties only return those instances.
		/// </summary>
		private static class Instancer
		{
			internal static readonly StringBytesCountToBooleanConverter _GreaterThan = new StringBytesCountToBooleanConverter(Operation.GreaterThan);
			internal static readonly StringBytesCountToBooleanConverter _GreaterEqualThan = new StringBytesCountToBooleanConverter(Operation.GreaterEqualThan);
			internal static readonly StringBytesCountToBooleanConverter _LessThan = new StringBytesCountToBooleanConverter(Operation.LessThan);
			internal static readonly StringBytesCountToBooleanConverter _LessEqualThan = new StringBytesCountToBooleanConverter(Operation.LessEqualThan);
			internal static readonly StringBytesCountToBooleanConverter _Equal = new StringBytesCountToBooleanConverter(Operation.Equal);
			internal static readonly StringBytesCountToBooleanConverter _NotEqual = new StringBytesCountToBooleanConverter(Operation.NotEqual);
			internal static readonly StringBytesCountToBooleanConverter _InRange = new StringBytesCountToBooleanConverter(Operation.InRange);
			internal static readonly StringBytesCountToBooleanConverter _OutRange = new StringBytesCountToBooleanConverter(Operation.OutRange);
			internal static readonly StringBytesCountToBooleanConverter _InRangeStrict = new StringBytesCountToBooleanConverter(Operation.InRangeStrict);
			internal static readonly StringBytesCountToBooleanConverter _OutRangeStrict = new StringBytesCountToBooleanConverter(Operation.OutRangeStrict);
		}

		/// <summary>
		/// The operation is passed to the base class, which performs the comparison in its Convert.
		/// </summary>
		private StringBytesCountToBooleanConverter(BaseNumberToBooleanConverter.Operation operation) : base(operation)
		{
		}
	}
#pragma warning restore CS8765 // El tipo del parámetro 'targetType' del método permite valores NULL que no son aceptados (posiblemente se deba a no aceptar valores NULL en la implementación de 'IValueConverter' subyacente).

	/// <summary>
	/// This converter works with <see cref="System.String" /> type and
	/// check the length of the string (not the string length)
	/// and <see cref="Int32"/> or <see cref="Int64"/> as number.
	/// To measure bytes lenght is not the same as string length!!!
	/// Use <see cref="Encoding.UTF8"/>
	/// </summary>
	class StringBytesCountToVisibilityConverter : BaseStringBytesCountToBooleanConverter
	{
		/// <summary>
		/// These presets match the boolean converter's, but the less-than ones are named LesserThan
		/// and LesserEqualThan while still using Operation.LessThan and Operation.LessEqualThan.
		/// </summary>
		public static StringBytesCountToVisibilityConverter GreaterThan { get => Instancer._GreaterThan; }
		public static StringBytesCountToVisibilityConverter GreaterEqualThan { get => Instancer._GreaterEqualThan; }
		public static StringBytesCountToVisibilityConverter LesserThan { get => Instancer._LesserThan; }
		public static StringBytesCountToVisibilityConverter LesserEqualThan { get => Instancer._LesserEqualThan; }
		public static StringBytesCountToVisibilityConverter Equal { get => Instancer._Equal; }
		public static StringBytesCountToVisibilityConverter NotEqual { get => Instancer._NotEqual; }
		public static StringBytesCountToVisibilityConverter InRange { get => Instancer._InRange; }
		public static StringBytesCountToVisibilityConverter OutRange { get => Instancer._OutRange; }
		public static StringBytesCountToVisibilityConverter InRangeStrict { get => Instancer._InRangeStrict; }
		public static StringBytesCountToVisibilityConverter OutRangeStrict { get => Instancer._OutRangeStrict; }

		private static class Instancer
		{
			internal static readonly StringBytesCountToVisibilityConverter _GreaterThan = new StringBytesCountToVisibilityConverter(Operation.GreaterThan);
			internal static readonly StringBytesCountToVisibilityConverter _GreaterEqualThan = new StringBytesCountToVisibilityConverter(Operation.GreaterEqualThan);
			internal static readonly StringBytesCountToVisibilityConverter _LesserThan = new StringBytesCountToVisibilityConverter(Operation.LessThan);
			internal static readonly StringBytesCountToVisibilityConverter _LesserEqualThan = new StringBytesCountToVisibilityConverter(Operation.LessEqualThan);
			internal static readonly StringBytesCountToVisibilityConverter _Equal = new StringBytesCountToVisibilityConverter(Operation.Equal);
			internal static readonly StringBytesCountToVisibilityConverter _NotEqual = new StringBytesCountToVisibilityConverter(Operation.NotEqual);
			internal static readonly StringBytesCountToVisibilityConverter _InRange = new StringBytesCountToVisibilityConverter(Operation.InRange);
			internal static readonly StringBytesCountToVisibilityConverter _OutRange = new StringBytesCountToVisibilityConverter(Operation.OutRange);
			internal static readonly StringBytesCountToVisibilityConverter _InRangeStrict = new StringBytesCountToVisibilityConverter(Operation.InRangeStrict);
			internal static readonly StringBytesCountToVisibilityConverter _OutRangeStrict = new StringBytesCountToVisibilityConverter(Operation.OutRangeStrict);
		}

		private StringBytesCountToVisibilityConverter(BaseNumberToBooleanConverter.Operation operation) : base(operation) { }

		/// <summary>
		/// Overrides the base conversion to return a Visibility. The parameter text before the
		/// first '|' goes to the base comparison, and the part after it names the Visibility to use
		/// when the comparison is false.
		/// </summary>
		public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			object? converted;
			Visibility whenFalse;
			if (parameter is string prm)
			{
				// For example, "10|Hidden" sends "10" to the base and hides on false. "10",
				// "10|Visible" and "10|abc" all collapse on false, because Visible there would
				// make both outcomes show the element.
				string[] operations = prm.Split('|');
				converted = operations[0];
				if(operations.Length < 2
					|| !Enum.TryParse(operations[1], out whenFalse)
					|| whenFalse == Visibility.Visible
					)
					whenFalse = Visibility.Collapsed;
			}
			else
			{
				// A non-string parameter, such as a number, goes to the base unchanged, and a
				// false result collapses the element.
				converted = parameter;
				whenFalse = Visibility.Collapsed;
			}
			// Anything from the base other than a boolean becomes null here and leaves the target
			// unchanged through Binding.DoNothing.
			var res = base.Convert(value, targetType, converted, culture) as bool?;
			return
				res == null
		 		? Binding.DoNothing
				: res.Value
				? Visibility.Visible
				: whenFalse
				;
		}
	}

	/// <summary>
	/// Converts a value of an instance object that
	/// implements the interface <see cref="ICanSupportInstSysModel"/>
	/// as an expression if the instance supports InstSys, 
	/// or another in every other cases, as example a boolean true/false.
	/// <para>Is used also as a parametric converter to discriminate different returns</para>
	/// </summary>
	public class SupportsInstSysConverter : IValueConverter
	{
		/// <summary>
		/// ToBoolean returns true or false and ToVisibility returns Visible or Collapsed; both run
		/// the same test and choose from the pair given to the constructor.
		/// </summary>
		public static SupportsInstSysConverter ToBoolean { get => Instancer._ToBoolean; }
		public static SupportsInstSysConverter ToVisibility { get => Instancer._ToVisibility; }

		private static class Instancer
		{
			internal static readonly SupportsInstSysConverter _ToBoolean = new SupportsInstSysConverter(true, false);
			internal static readonly SupportsInstSysConverter _ToVisibility = new SupportsInstSysConverter(Visibility.Visible, Visibility.Collapsed);
		}

		/// <summary>
		/// These results are stored as objects and returned unchanged, so a preset can hand any
		/// type its binding target expects.
		/// </summary>
		private readonly object m_falseReturn;
		private readonly object m_trueReturn;

		private SupportsInstSysConverter(object trueReturn, object falseReturn)
		{
			m_trueReturn = trueReturn;
			m_falseReturn = falseReturn;
		}

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// A value that is not an ICanSupportInstSysModel, including null, counts as not
			// supporting InstSys and gets the false result.
			if (!(value is DalroVio.Audio.Entities.InstallSys.ICanSupportInstSysModel model)
				|| !model.SupportInstSys
				)
				return m_falseReturn;
			return m_trueReturn;
		}
		/// <summary>
		/// The converter is one-way; writing a value back from the target throws.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) => throw new NotImplementedException("Not implemented");
	}

	public class TempStateToBrushConverter : IValueConverter
	{
		#region INSTANCING
		public static TempStateToBrushConverter Default { get => Instancer._Instance; }
		private static class Instancer
		{ internal static readonly TempStateToBrushConverter _Instance = new TempStateToBrushConverter(); }
		private TempStateToBrushConverter() { }
		#endregion

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// The type check guards the cast below, so null or any other type leaves the target
			// unchanged.
			if (!(value is DalroVio.Audio.Common.Interfaces.TemperatureState))
				return Binding.DoNothing;

			switch ((DalroVio.Audio.Common.Interfaces.TemperatureState)value)
			{
				case Common.Interfaces.TemperatureState.Ok: return Brushes.White;
				case Common.Interfaces.TemperatureState.Warning: return Brushes.Yellow;
				// CutOff and Shutdown both show red; any other state value returns
				// Binding.DoNothing.
				case Common.Interfaces.TemperatureState.CutOff:
				case Common.Interfaces.TemperatureState.Shutdown:
					return Brushes.Red;
				default:
					return Binding.DoNothing;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException("Not implemented");
		}
	}
}
