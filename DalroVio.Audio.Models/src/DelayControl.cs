namespace DalroVio.Audio.Models
{
	using System;
	using System.Linq;
	using System.Windows;
	using System.Windows.Data;

	using DalroVio.Controls;
	using DalroVio.Extensions;
	using DalroVio.Globalization;

	/// <summary>
	/// Defines a control which allows the user to alter the amount of delay of the audio line.
	/// </summary>
	public class DelayControl : NumericConverter
	{
		/// <summary>
		/// Speed of sound in metres per second, the default for both the property and the
		/// converters.
		/// </summary>
		private const Double SPEED_OF_SOUND = 343;

		// Properties
		/// <summary>
		/// Identifies the <see cref="IsHorizontal"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsHorizontalProperty;

		// Read/Write Properties
		/// <summary>
		/// Identifies the <see cref="MeasureSystem"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MeasureSystemProperty;
		/// <summary>
		/// Identifies the <see cref="SpeedOfSound"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SpeedOfSoundProperty;

		// Read-only Properties
		private static readonly DependencyPropertyKey LengthUnitMeasurePropertyKey;
		/// <summary>
		/// Identifies the <see cref="LengthUnitMeasure"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty LengthUnitMeasureProperty;

		/// <summary>
		/// MeasureSystemProperty must be registered before LengthUnitMeasure, whose default is
		/// taken from the measure system's default metadata.
		/// </summary>
		static DelayControl()
		{
			IsHorizontalProperty = DependencyProperty.Register("IsHorizontal", typeof(Boolean), typeof(DelayControl),
				new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

			SpeedOfSoundProperty = DependencyProperty.Register("SpeedOfSound", typeof(Double), typeof(DelayControl),
				new FrameworkPropertyMetadata(SPEED_OF_SOUND, FrameworkPropertyMetadataOptions.AffectsRender));

			MeasureSystemProperty = DependencyProperty.Register("MeasureSystem", typeof(MeasureSystem), typeof(DelayControl),
				new FrameworkPropertyMetadata(MeasureSystem.International, FrameworkPropertyMetadataOptions.AffectsRender, OnMeasureSystemPropertyChanged, OnCoerceMeasureSystemProperty));

			LengthUnitMeasurePropertyKey = DependencyProperty.RegisterReadOnly("LengthUnitMeasure", typeof(UnitMeasure), typeof(DelayControl),
				new FrameworkPropertyMetadata(RetrieveLengthUnitMeasure((MeasureSystem)MeasureSystemProperty.DefaultMetadata.DefaultValue)));
			LengthUnitMeasureProperty = LengthUnitMeasurePropertyKey.DependencyProperty;

			DefaultStyleKeyProperty.OverrideMetadata(typeof(DelayControl), new FrameworkPropertyMetadata(typeof(DelayControl)));
			// The converter is fixed to the private delay-to-length converter; the change callback
			// rejects any other value.
			NumericConverter.ConverterProperty.OverrideMetadata(typeof(DelayControl),
				new FrameworkPropertyMetadata(DelayToLengthConverter.Default, OnConverterPropertyChanged));
			// The default parameter matches the property defaults, so conversion is right even
			// before the instance binding below is evaluated.
			NumericConverter.ConverterParameterProperty.OverrideMetadata(typeof(DelayControl),
				new FrameworkPropertyMetadata(new DelayToLengthConverterParameter(MeasureSystem.International, SPEED_OF_SOUND), OnConverterParameterPropertyChanged));
		}

		/// <summary>
		/// Takes the first length unit of the system; it may be null, which the converters replace
		/// with metres.
		/// </summary>
		private static UnitMeasure RetrieveLengthUnitMeasure(MeasureSystem system)
		{
			return system.GetUnitMeasures(UnitMeasureGroup.Length).FirstOrDefault();
		}

		private static Object OnCoerceMeasureSystemProperty(DependencyObject obj, Object value)
		{
			// A null measure system is coerced back to International so later casts of the value
			// do not fail.
			return value != null ? value : MeasureSystem.International;
		}

		private static void OnMeasureSystemPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			var @this = (DelayControl)obj;

			// Keeps the read-only unit in step with the system before the virtual hook runs, so
			// overrides see the updated unit.
			@this.LengthUnitMeasure = RetrieveLengthUnitMeasure((MeasureSystem)e.NewValue);
			@this.OnMeasureSystemChanged((MeasureSystem)e.OldValue, (MeasureSystem)e.NewValue);
		}

		private static void OnConverterPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			// Throwing from the change callback makes any assignment of a non-delay converter, or
			// null, fail.
			if (e.NewValue == null || !(e.NewValue is DelayToLengthConverter))
				throw new ArgumentException("The property cannot be set");
		}

		private static void OnConverterParameterPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			// Null is allowed here, so the converters fall back to metres and the default speed of
			// sound.
			if (e.NewValue != null && !(e.NewValue is DelayToLengthConverterParameter))
				throw new ArgumentException("The property cannot be set");
		}

		#region Properties

		// Read/Write Properties
		/// <summary>
		/// Gets or sets a value indicating whether the control is displayed horizontally.
		/// </summary>
		/// <value>
		/// <c>true</c> if the control is displayed horizontally, otherwise <c>false</c>.
		/// </value>
		public Boolean IsHorizontal
		{
			get { return (Boolean)GetValue(IsHorizontalProperty); }
			set { SetValue(IsHorizontalProperty, value); }
		}

		/// <summary>
		/// Gets or sets the speed of sound.
		/// </summary>
		/// <value>The speed of sound.</value>
		public Double SpeedOfSound
		{
			get { return (Double)GetValue(SpeedOfSoundProperty); }
			set { SetValue(SpeedOfSoundProperty, value); }
		}

		/// <summary>
		/// Gets or sets the measure system used to convert the numeric value to a string.
		/// </summary>
		/// <value>The measure system.</value>
		public MeasureSystem MeasureSystem
		{
			get { return (MeasureSystem)GetValue(MeasureSystemProperty); }
			set { SetValue(MeasureSystemProperty, value); }
		}

		// Read-only Properties
		/// <summary>
		/// Gets the unit measure of the length used to convert the numeric value to a string.
		/// </summary>
		/// <value>The length unit measure.</value>
		public UnitMeasure LengthUnitMeasure
		{
			get { return (UnitMeasure)GetValue(LengthUnitMeasureProperty); }
			private set { SetValue(LengthUnitMeasurePropertyKey, value); }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="DelayControl"/> class.
		/// </summary>
		public DelayControl()
		{
			// Both source bindings are one-way and point at this control, so the converter
			// parameter follows MeasureSystem and SpeedOfSound.
			var measureSystemBinding = new Binding("MeasureSystem") { Source = this, Mode = BindingMode.OneWay };
			var soundSpeedBinding = new Binding("SpeedOfSound") { Source = this, Mode = BindingMode.OneWay };

			// Define bindings for Converter Parameter
			var multiBinding = new MultiBinding { Mode = BindingMode.OneWay, Converter = DelayToLengthConverterParameterMultiConverter.Default };
			multiBinding.Bindings.Add(measureSystemBinding);
			multiBinding.Bindings.Add(soundSpeedBinding);

			// This local binding overrides the parameter default given in the static constructor.
			this.SetBinding(NumericConverter.ConverterParameterProperty, multiBinding);

			// Define bindings for ConvertedSmallChange
			var convertedMultiBinding = new MultiBinding { Converter = DelayToLengthMultiConverter.Default };
			convertedMultiBinding.Bindings.Add(new Binding("SmallChange") { Source = this, Mode = BindingMode.OneWay });
			// The same Binding objects are reused in several MultiBindings; each SetBinding
			// creates its own binding expression.
			convertedMultiBinding.Bindings.Add(measureSystemBinding);
			convertedMultiBinding.Bindings.Add(soundSpeedBinding);

			this.SetBinding(NumericConverter.ConvertedSmallChangeProperty, convertedMultiBinding);

			// Define bindings for ConvertedLargeChange
			var convertedLargeMultiBinding = new MultiBinding { Converter = DelayToLengthMultiConverter.Default };
			convertedLargeMultiBinding.Bindings.Add(new Binding("LargeChange") { Source = this, Mode = BindingMode.OneWay });
			convertedLargeMultiBinding.Bindings.Add(measureSystemBinding);
			convertedLargeMultiBinding.Bindings.Add(soundSpeedBinding);

			this.SetBinding(NumericConverter.ConvertedLargeChangeProperty, convertedLargeMultiBinding);
		}

		/// <summary>
		/// Called when the measure system changed.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		/// <param name="newValue">The new value.</param>
		protected virtual void OnMeasureSystemChanged(MeasureSystem oldValue, MeasureSystem newValue)
		{
		}

		#region Converters

		/// <summary>
		/// Turns a delay in seconds into a length: length = speed × delay, then from metres into
		/// the chosen unit; e.g. 0.01 s × 343 m/s = 3.43 m.
		/// </summary>
		private class DelayToLengthConverter : IValueConverter
		{
			private static class Instancer
			{
				internal static readonly DelayToLengthConverter _Instance = new DelayToLengthConverter();
			}

			public static DelayToLengthConverter Default { get { return Instancer._Instance; } }

			#region IValueConverter Members

			/// <summary>
			/// Converts a value. 
			/// </summary>
			/// <param name="value">The value produced by the binding source.</param>
			/// <param name="targetType">The type of the binding target property.</param>
			/// <param name="parameter">The converter parameter to use.</param>
			/// <param name="culture">The culture to use in the converter.</param>
			/// <returns>
			/// A converted value. If the method returns null, the valid null value is used.
			/// </returns>
			public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
			{
				if (value != null)
				{
					DelayToLengthConverterParameter param = parameter as DelayToLengthConverterParameter;
					// ConvertTo comes from the project's extensions; its handling of non-numeric
					// values is not handled here.
					Double result = value.ConvertTo<Double>();
					UnitMeasure measure = UnitMeasure.Meter;
					Double soundSpeed = SPEED_OF_SOUND;

					if (param != null)
					{
						measure = RetrieveLengthUnitMeasure(param.System) ?? UnitMeasure.Meter;
						soundSpeed = param.SoundSpeed;
					}

					// The product is in SI metres; ConvertFromSI turns it into the display unit.
					return measure.ConvertFromSI(soundSpeed * result);
				}

				return Binding.DoNothing;
			}

			/// <summary>
			/// Converts a value.
			/// </summary>
			/// <param name="value">The value that is produced by the binding target.</param>
			/// <param name="targetType">The type to convert to.</param>
			/// <param name="parameter">The converter parameter to use.</param>
			/// <param name="culture">The culture to use in the converter.</param>
			/// <returns>
			/// A converted value. If the method returns null, the valid null value is used.
			/// </returns>
			public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
			{
				if (value != null)
				{
					DelayToLengthConverterParameter param = parameter as DelayToLengthConverterParameter;
					Double result = value.ConvertTo<Double>();
					UnitMeasure measure = UnitMeasure.Meter;
					Double soundSpeed = SPEED_OF_SOUND;

					if (param != null)
					{
						measure = RetrieveLengthUnitMeasure(param.System) ?? UnitMeasure.Meter;
						soundSpeed = param.SoundSpeed;
					}

					// Convert to SI
					result = measure.ConvertToSI(result);

					// A SpeedOfSound of zero gives an infinite or NaN delay here.
					return result / soundSpeed;
				}

				return Binding.DoNothing;
			}

			#endregion
		}

		/// <summary>
		/// Packs MeasureSystem (index 0) and SpeedOfSound (index 1) into one parameter object,
		/// matching the order the bindings are added in the constructor.
		/// </summary>
		private class DelayToLengthConverterParameterMultiConverter : IMultiValueConverter
		{
			private static class Instancer
			{
				internal static readonly DelayToLengthConverterParameterMultiConverter _Instance = new DelayToLengthConverterParameterMultiConverter();
			}

			public static DelayToLengthConverterParameterMultiConverter Default { get { return Instancer._Instance; } }

			private DelayToLengthConverterParameterMultiConverter()
			{
			}

			#region IMultiValueConverter Members

			public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
			{
				// Direct casts expect both inputs resolved; an unset value here throws.
				var system = (MeasureSystem)values[0];
				var soundSpeed = (Double)values[1];

				return new DelayToLengthConverterParameter(system, soundSpeed);
			}

			public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
			{
				throw new System.NotSupportedException();
			}

			#endregion
		}

		/// <summary>
		/// Immutable pair passed as the converter parameter; a new instance is built on each
		/// change.
		/// </summary>
		private class DelayToLengthConverterParameter
		{
			private readonly Double m_SoundSpeed;
			private readonly MeasureSystem m_System;

			public MeasureSystem System { get { return m_System; } }
			public Double SoundSpeed { get { return m_SoundSpeed; } }

			public DelayToLengthConverterParameter(MeasureSystem system, Double soundSpeed)
			{
				m_System = system;
				m_SoundSpeed = soundSpeed;
			}

			public override string ToString()
			{
				return m_System + " " + m_SoundSpeed;
			}
		}

		private class DelayToLengthMultiConverter : IMultiValueConverter
		{
			private static class Instancer
			{
				internal static readonly DelayToLengthMultiConverter _Instance = new DelayToLengthMultiConverter();
			}

			public static DelayToLengthMultiConverter Default { get { return Instancer._Instance; } }

			#region IMultiValueConverter Members

			/// <summary>
			/// Converts a delay value to a length value
			/// </summary>
			/// <param name="values">The values.</param>
			/// <param name="targetType">Type of the target.</param>
			/// <param name="parameter">The parameter.</param>
			/// <param name="culture">The culture.</param>
			/// <returns></returns>
			/// Index 0 - The delay (source value).<br />
			/// Index 1 - The MeasureSystem.<br />
			/// Index 2 (optional) - The sound speed.<br />
			public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
			{
				Double length;
				// Needs at least the delay and the measure system; a missing or non-numeric delay
				// leaves the target unchanged.
				if (values != null && values.Length >= 2 && values[0].TryConvertTo(out length))
				{
					UnitMeasure measure = RetrieveLengthUnitMeasure((MeasureSystem)values[1]) ?? UnitMeasure.Meter;

					Double soundSpeed;
					// A missing or non-numeric third value falls back to the default speed of
					// sound.
					if (values.Length <= 2 || !values[2].TryConvertTo(out soundSpeed))
						soundSpeed = SPEED_OF_SOUND;

					return measure.ConvertFromSI(soundSpeed * length);
				}

				return Binding.DoNothing;
			}

			/// <summary>
			/// Not supported
			/// </summary>
			/// <param name="value">The value that the binding target produces.</param>
			/// <param name="targetTypes">The array of types to convert to. The array length indicates the number and types of values that are suggested for the method to return.</param>
			/// <param name="parameter">The converter parameter to use.</param>
			/// <param name="culture">The culture to use in the converter.</param>
			/// <returns>
			/// Not supported
			/// </returns>
			/// <exception cref="NotSupportedException">Unable to convert back a delay value to a length value (unit measure cannot be deduced)</exception>
			public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
			{
				throw new NotSupportedException("Unable to convert back a delay value to a length value (unit measure cannot be deduced)");
			}

			#endregion
		}

		#endregion
	}
}
