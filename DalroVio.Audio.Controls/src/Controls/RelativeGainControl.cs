/*
 * Gain fader that can show its value on a shifted, relative scale. Turning ShowRelativeScale on
 * records a reference value, either Maximum or the current Value. CurrentMinimum is derived from
 * that reference so that it lines up with RelativeMaximum. RelativeValue adds the offset
 * CurrentMinimum - Minimum to Value, and its setter removes it. CurrentMaximum, CurrentMinimum and
 * RelativeValue are plain properties, so the class raises PropertyChanged for them whenever a
 * value they read changes.
 */
using System.ComponentModel;
using System.Windows;

namespace DalroVio.Audio.Controls
{
	public class RelativeGainControl: GainControl, INotifyPropertyChanged
	{
		#region Static Fields and Constants
		public static readonly DependencyProperty RelativeMaximumProperty = DependencyProperty.Register("RelativeMaximum",
																	typeof(double), typeof(GainControl),
						new FrameworkPropertyMetadata(0.0, OnScaleChanged));

		public static readonly DependencyProperty ShowRelativeScaleProperty = DependencyProperty.Register("ShowRelativeScale",
																			typeof(bool),typeof(GainControl),
						new FrameworkPropertyMetadata(false, OnShowRelativeChanged));

		public static readonly DependencyProperty UseLastValueAsMaxProperty = DependencyProperty.Register("UseLastValueAsMax",
																			typeof(bool), typeof(GainControl),
						new FrameworkPropertyMetadata(true, OnShowRelativeChanged));

		#endregion

		#region Fields

		/// <summary>
		/// Value at the moment the relative scale was last turned off; it is compared against Value
		/// on the next turn-on.
		/// </summary>
		private double m_lastValue;
		/// <summary>
		/// Reference value that maps to RelativeMaximum while the relative scale is shown.
		/// </summary>
		private double m_oldValueAsMax;

		#endregion

		#region Public Properties
		public double RelativeMaximum
		{
			get { return (double)GetValue(RelativeMaximumProperty); }
			set { SetValue(RelativeMaximumProperty, value); }
		}

		public bool ShowRelativeScale
		{
			get { return (bool)GetValue(ShowRelativeScaleProperty); }
			set { SetValue(ShowRelativeScaleProperty, value); }
		}

		public bool UseLastValueAsMax
		{
			get { return (bool)GetValue(UseLastValueAsMaxProperty); }
			set { SetValue(UseLastValueAsMaxProperty, value); }
		}

		public double RelativeValue
		{
			get
			{
				return ShowRelativeScale? convertToRelativeValue(Value) : Value;
			}
			set
			{
				Value = ShowRelativeScale ? convertToValue(value) : value;
			}
		}

		public double CurrentMaximum
		{
			get
			{
				return ShowRelativeScale ? this.RelativeMaximum : this.Maximum;
			}
		}

		public double CurrentMinimum
		{
			get
			{
				if (!ShowRelativeScale)
					return this.Minimum;

				// Equals Minimum + RelativeMaximum - reference. With Minimum -60, RelativeMaximum
				// 0 and reference -10 this gives -50, so the offset is +10 and Value -10 shows as
				// 0. A reference at Minimum would leave an empty range, so it is widened by one.
				double current = -(m_oldValueAsMax - Minimum - this.RelativeMaximum);
				if(current.Equals(RelativeMaximum))
					current = RelativeMaximum - 1;
				return current;
			} 
		}

		#endregion

		#region Constructors

		static RelativeGainControl()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(RelativeGainControl), new FrameworkPropertyMetadata(typeof(RelativeGainControl)));
		}
		#endregion

		#region Private members

		private double convertToRelativeValue(double value)
		{
			return value + (CurrentMinimum - Minimum);
		}

		private double convertToValue(double relativeValue)
		{
			return relativeValue - (CurrentMinimum - Minimum);
		}

		private static void OnScaleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			RelativeGainControl obj = (RelativeGainControl) d;
			obj.OnScaleChanged((double)e.OldValue, (double)e.NewValue);
		}

		private static void OnShowRelativeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			RelativeGainControl obj = (RelativeGainControl)d;
			obj.OnShowRelativeChanged((bool)e.OldValue, (bool)e.NewValue);
		}

		#endregion

		#region Public methods

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		protected virtual void OnScaleChanged(double oldValue, double newValue)
		{
			OnPropertyChanged("CurrentMaximum");
			OnPropertyChanged("CurrentMinimum");
			OnPropertyChanged("RelativeValue");
		}

		protected virtual void OnShowRelativeChanged(bool oldValue, bool newValue)
		{
			if (newValue)
			{
				// When the reference comes from Value, it is only replaced if Value moved since
				// the scale was last turned off; otherwise the earlier reference is kept.
				if (!UseLastValueAsMax)
					m_oldValueAsMax = Maximum;
				else if (m_lastValue != Value)
					m_oldValueAsMax = Value;
			}
			else
			{
				m_lastValue = Value;
			}
			OnPropertyChanged("CurrentMaximum");
			OnPropertyChanged("CurrentMinimum");
			OnPropertyChanged("RelativeValue");
		}

		/// <summary>
		/// A change of Value alters RelativeValue, so bindings to it are told after the base
		/// handling.
		/// </summary>
		protected override void OnValueChanged(double oldValue, double newValue)
		{
			base.OnValueChanged(oldValue, newValue);
			OnPropertyChanged("RelativeValue");
		}

		#endregion
	}
}
