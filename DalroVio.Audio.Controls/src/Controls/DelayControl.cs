/*
 * A numeric control that holds a delay and displays it as a length: the distance sound travels in
 * that delay, expressed in the first length unit of the current measure system. The static
 * constructor registers the properties and restricts the inherited Converter and
 * ConverterParameter to the delay-to-length types. The instance constructor binds that parameter,
 * and the converted small and large steps, to MeasureSystem and SpeedOfSound. While loaded, the
 * read-only MeasureSystem follows the global current system, and each change refreshes
 * LengthUnitMeasure before calling OnMeasureSystemChanged.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Caliburn.Micro;
using DalroVio.Audio.Controls.Converters;
using DalroVio.Controls;
using DalroVio.Extensions;
using DalroVio.Globalization;

namespace DalroVio.Audio.Controls
{
	public class DelayControl : NumericConverter
	{
		/// <summary>
		/// Serves as the default for SpeedOfSound, the default converter parameter and the fallback
		/// in DelayToLengthMultiConverter; its product with a delay is treated as an SI length.
		/// </summary>
		public const double SPEED_OF_SOUND = 343;//Speed of sound in m/s

		#region Dependency properties
		public static readonly DependencyProperty IsHorizontalProperty;
		public static readonly DependencyProperty SpeedOfSoundProperty;
		/// <summary>
		/// Read-only key, so MeasureSystem can be set only through the private setter inside this
		/// control.
		/// </summary>
		private static readonly DependencyPropertyKey MeasureSystemPropertyKey;
		public static readonly DependencyProperty MeasureSystemProperty;
		private static readonly DependencyPropertyKey LengthUnitMeasurePropertyKey;
		public static readonly DependencyProperty LengthUnitMeasureProperty;
		public static readonly DependencyProperty SpacingProperty;
		#endregion

		#region Properties
		public bool IsHorizontal { get { return (bool)GetValue(IsHorizontalProperty); } set { SetValue(IsHorizontalProperty, value); } }
		public UnitMeasure LengthUnitMeasure { get { return (UnitMeasure)GetValue(LengthUnitMeasureProperty); } private set { SetValue(LengthUnitMeasurePropertyKey, value); } }
		public MeasureSystem MeasureSystem { get { return (MeasureSystem)GetValue(MeasureSystemProperty); } private set { SetValue(MeasureSystemPropertyKey, value); } }
		public double Spacing { get { return (double)GetValue(SpacingProperty); } set { SetValue(SpacingProperty, value); } }
		public double SpeedOfSound { get { return (double)GetValue(SpeedOfSoundProperty); } set { SetValue(SpeedOfSoundProperty, value); } } 
		#endregion

		#region Constructor
		static DelayControl()
		{
			//Dependency properties
			IsHorizontalProperty = DependencyProperty.Register("IsHorizontal", typeof(bool), typeof(DelayControl), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));
			SpeedOfSoundProperty = DependencyProperty.Register("SpeedOfSound", typeof(double), typeof(DelayControl), new FrameworkPropertyMetadata(SPEED_OF_SOUND, FrameworkPropertyMetadataOptions.AffectsRender));
			// The default is the current system at the moment the static constructor runs;
			// coercion turns null into the current system, and the change callback keeps
			// LengthUnitMeasure in step.
			MeasureSystemPropertyKey = DependencyProperty.RegisterReadOnly("MeasureSystem", typeof(MeasureSystem), typeof(DelayControl), new FrameworkPropertyMetadata(MeasureSystem.CurrentMeasureSystem, FrameworkPropertyMetadataOptions.AffectsRender, OnMeasureSystemPropertyChanged, OnCoerceMeasureSystemProperty));
			MeasureSystemProperty = MeasureSystemPropertyKey.DependencyProperty;
			// Derived from MeasureSystemProperty's default so both defaults agree before any
			// change callback fires, which needs MeasureSystemProperty assigned just above.
			LengthUnitMeasurePropertyKey = DependencyProperty.RegisterReadOnly("LengthUnitMeasure", typeof(UnitMeasure), typeof(DelayControl), new FrameworkPropertyMetadata(RetrieveLengthUnitMeasure((MeasureSystem)MeasureSystemProperty.DefaultMetadata.DefaultValue)));
			LengthUnitMeasureProperty = LengthUnitMeasurePropertyKey.DependencyProperty;
			SpacingProperty = DependencyProperty.Register(nameof(Spacing), typeof(double), typeof(DelayControl), new PropertyMetadata(3.0));

			//Overriden dependency properties
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(DelayControl), new FrameworkPropertyMetadata(typeof(DelayControl)));
			// The change callback throws ArgumentException for any value, null included, that is
			// not a DelayToLengthConverter.
			NumericConverter.ConverterProperty.OverrideMetadata(typeof(DelayControl), new FrameworkPropertyMetadata(DelayToLengthConverter.Default, OnConverterPropertyChanged));
			// This default is replaced by the binding set in the instance constructor, which
			// rebuilds the parameter from MeasureSystem and SpeedOfSound.
			NumericConverter.ConverterParameterProperty.OverrideMetadata(typeof(DelayControl), new FrameworkPropertyMetadata(new DelayToLengthConverterParameter(MeasureSystem.CurrentMeasureSystem, SPEED_OF_SOUND), OnConverterParameterPropertyChanged));
		}
		public DelayControl()
		{
			//Converter parameter binding
			Binding measureSystemBinding = new Binding(nameof(MeasureSystem)) { Source = this, Mode = BindingMode.OneWay };
			Binding speedOfSoundBinding = new Binding(nameof(SpeedOfSound)) { Source = this, Mode = BindingMode.OneWay };
			MultiBinding converterParameterBinding = new MultiBinding() { Mode = BindingMode.OneWay, Converter = DelayToLengthConverterParameterMultiConverter.Default };
			converterParameterBinding.Bindings.Add(measureSystemBinding);
			converterParameterBinding.Bindings.Add(speedOfSoundBinding);
			// Each MeasureSystem or SpeedOfSound change produces a new
			// DelayToLengthConverterParameter, which OnConverterParameterPropertyChanged accepts.
			SetBinding(ConverterParameterProperty, converterParameterBinding);

			// Turns the SmallChange delay into a length step; for example, SmallChange 0.001 at
			// 343 in a metre-based system gives 0.343.
			MultiBinding converterParameterValueBinding = new MultiBinding() { Converter = DelayToLengthMultiConverter.Default };
			converterParameterValueBinding.Bindings.Add(new Binding(nameof(SmallChange)) { Source = this, Mode = BindingMode.OneWay });
			converterParameterValueBinding.Bindings.Add(measureSystemBinding);
			converterParameterValueBinding.Bindings.Add(speedOfSoundBinding);
			SetBinding(ConvertedSmallChangeProperty, converterParameterValueBinding);
			// A separate MultiBinding repeats the same conversion for LargeChange.
			converterParameterValueBinding = new MultiBinding() { Converter = DelayToLengthMultiConverter.Default };
			converterParameterValueBinding.Bindings.Add(new Binding(nameof(LargeChange)) { Source = this, Mode = BindingMode.OneWay });
			converterParameterValueBinding.Bindings.Add(measureSystemBinding);
			converterParameterValueBinding.Bindings.Add(speedOfSoundBinding);
			SetBinding(ConvertedLargeChangeProperty, converterParameterValueBinding);

			// Subscribing to the global event is deferred to Loaded, and Unloaded removes the
			// handler.
			Loaded += onLoaded;
			Unloaded += onUnloaded;
		}
		#endregion

		#region Event handling
		private void MeasureSystem_CurrentSystemChanged(object sender, EventArgs e)
		{
			// The global event may be raised on another thread, so the dependency property is set
			// through the UI thread.
			Execute.OnUIThread(() => MeasureSystem = MeasureSystem.CurrentMeasureSystem);
		}
		private void onLoaded(object sender, RoutedEventArgs e)
		{
			// Removing before adding keeps a repeated Loaded from subscribing twice.
			MeasureSystem.CurrentSystemChanged -= MeasureSystem_CurrentSystemChanged;
			MeasureSystem.CurrentSystemChanged += MeasureSystem_CurrentSystemChanged;
			// Resynchronises, since the current system may have changed while the control was
			// unloaded.
			MeasureSystem = MeasureSystem.CurrentMeasureSystem;
		}
		private void onUnloaded(object sender, RoutedEventArgs e)
		{
			MeasureSystem.CurrentSystemChanged -= MeasureSystem_CurrentSystemChanged;
		}
		#endregion

		#region Private methods
		private static object OnCoerceMeasureSystemProperty(object obj, object value) => value ?? MeasureSystem.CurrentMeasureSystem;
		private static void OnConverterParameterPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			// Null or a DelayToLengthConverterParameter is accepted; any other type throws
			// ArgumentException.
			if (e.NewValue is null || e.NewValue is DelayToLengthConverterParameter) return;
			throw new ArgumentException("The property cannot be set");
		}
		private static void OnConverterPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			if (e.NewValue is not null && e.NewValue is DelayToLengthConverter) return;
			throw new ArgumentException("The property cannot be set");
		}
		private static void OnMeasureSystemPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			DelayControl ctrl = (DelayControl)obj;
			// The unit is updated before the virtual hook, so overrides already see the new
			// LengthUnitMeasure.
			ctrl.LengthUnitMeasure = RetrieveLengthUnitMeasure((MeasureSystem)e.NewValue);
			ctrl.OnMeasureSystemChanged((MeasureSystem)e.OldValue, (MeasureSystem)e.NewValue);
		}
		protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
		{
			base.OnGotKeyboardFocus(e);
			IInputElement oldFocusElement = e.OldFocus;
			IInputElement newFocusElement = e.NewFocus;
			// Acts only when the control itself receives focus, which it then passes on.
			if (e.NewFocus != this) return;
			// Shift held with focus coming from a NumericEditor moves focus backwards; in every
			// other case it moves forwards.
			if (oldFocusElement is NumericEditor ne && e.KeyboardDevice.Modifiers == ModifierKeys.Shift && IsKeyboardFocusWithin) { MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous)); return; }
			MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
		}
		#endregion
		/// <summary>
		/// An empty hook that derived controls can override; it runs after LengthUnitMeasure has
		/// been updated.
		/// </summary>
		protected virtual void OnMeasureSystemChanged(MeasureSystem oldValue, MeasureSystem newValue)
		{
		}
		/// <summary>
		/// Returns null when the system has no length unit; DelayToLengthMultiConverter then falls
		/// back to metres.
		/// </summary>
		public static UnitMeasure RetrieveLengthUnitMeasure(MeasureSystem system) => system.GetUnitMeasures(UnitMeasureGroup.Length).FirstOrDefault();

		private class DelayToLengthConverterParameterMultiConverter : IMultiValueConverter
		{
			public static DelayToLengthConverterParameterMultiConverter Default { get { return Instancer._Instance; } }
			private DelayToLengthConverterParameterMultiConverter() { }
			/// <summary>
			/// The value order, system then speed, matches the order in which the constructor adds
			/// the bindings.
			/// </summary>
			public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) => new DelayToLengthConverterParameter((MeasureSystem)values[0], (double)values[1]);
			public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException();
			private static class Instancer
			{
				internal static readonly DelayToLengthConverterParameterMultiConverter _Instance = new DelayToLengthConverterParameterMultiConverter();
			}
		}
		public class DelayToLengthMultiConverter : IMultiValueConverter
		{
			public static DelayToLengthMultiConverter Default { get { return Instancer._Instance; } }
			public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
			{
				// Returns Binding.DoNothing, leaving the target unchanged, when fewer than two
				// values arrive or the delay is not numeric.
				if(values == null || values.Length < 2 || !values[0].TryConvertTo(out double d)) return Binding.DoNothing;
				UnitMeasure um = RetrieveLengthUnitMeasure((MeasureSystem)values[1]);
				if (um == null) um = UnitMeasure.Meter;
				// The speed is an optional third value; it falls back to 343 when missing or not
				// numeric.
				if (values.Length <= 2 || !values[2].TryConvertTo(out double soundSpeed)) soundSpeed = SPEED_OF_SOUND;
				// For example, a delay of 0.01 at 343 gives 3.43 SI units, which are converted to
				// the unit and rounded to six decimals.
				return Math.Round(um.ConvertFromSI(soundSpeed * d), 6);
			}
			/// <summary>
			/// The binding is one-way only, because a length alone does not identify the unit.
			/// </summary>
			public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException("Unable to convert back a delay value to a length value (unit measure cannot be deduced)");
			private static class Instancer
			{
				internal static readonly DelayToLengthMultiConverter _Instance = new DelayToLengthMultiConverter();
			}
		}
	}
}
