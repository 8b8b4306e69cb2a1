/*
 * Estimates a wire's impedance from the gauge picked in a combo box and the length typed in a
 * number box, and on request writes the negated, clamped result into the view model's damping
 * factor. The gauge list and length unit follow the global measure system: on load and whenever
 * that system changes, evaluateSystem swaps between the two gauge tables, converts the shown
 * length between meters and feet, and recomputes. m_DisplayedSystem records which system the
 * length box currently holds, so the length is converted only on an actual switch.
 */
using System.Windows.Controls;
using System.Windows;
using DalroVio.Globalization;
using DalroVio.Extensions;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.ViewModels;
using System;

namespace DalroVio.Audio.Common.Views
{
	public partial class DampingControlBlockView : UserControl
	{
		#region [Private Readonly Fields]

		/// <summary>
		/// Both gauge tables are in ascending order, which the binary search in
		/// GetClosestValueIndex depends on.
		/// </summary>
		private static readonly double[] m_ImperialGauges = new double[] {
			0.259, 0.325, 0.412, 0.519, 0.653, 0.823, 1.04, 1.31, 1.65, 2.08, 2.63, 3.31, 4.15, 5.27, 6.62, 8.35, 10.6, 13.3 };

		private static readonly double[] m_InternationalGauges = new double[] {
			0.25, 0.5, 0.75, 1, 1.25, 1.5, 1.75, 2, 2.25, 2.5, 2.75, 3, 3.25, 3.5, 3.75, 4, 4.25, 4.5, 4.75, 5, 5.25, 5.5, 5.75,
			6, 6.25, 6.5, 6.75, 7, 7.25, 7.5, 7.75, 8, 8.25, 8.5, 8.75, 9, 9.25, 9.5, 9.75, 10 };

		#endregion

		#region [Private Constants]

		const double CONVERSION_FACTOR = 0.0175;
		/// <summary>
		/// Bounds applied in OnApplyToClick to the value written to the view model.
		/// </summary>
		const double MIN_IMPEDANCE = -2;
		const double MAX_IMPEDANCE = 2;

		/// <summary>
		/// System in which the shown length is currently expressed.
		/// </summary>
		private MeasureSystem m_DisplayedSystem;

		#endregion

		#region [Private Static Fields]

		private static readonly DependencyPropertyKey LengthUnitMeasurePropertyKey =
			DependencyProperty.RegisterReadOnly(nameof(LengthUnitMeasure), typeof(UnitMeasure), typeof(DampingControlBlockView),
		        new FrameworkPropertyMetadata(UnitMeasure.Meter));

		private static readonly DependencyPropertyKey GaugeUnitMeasurePropertyKey =
			DependencyProperty.RegisterReadOnly(nameof(GaugeUnitMeasure), typeof(UnitMeasure), typeof(DampingControlBlockView),
				new FrameworkPropertyMetadata(UnitMeasure.SquaredMillimiter));

		#endregion

		#region [Public Static Fields]

		public static readonly DependencyProperty LengthUnitMeasureProperty = LengthUnitMeasurePropertyKey.DependencyProperty;

		public static readonly DependencyProperty GaugeUnitMeasureProperty = GaugeUnitMeasurePropertyKey.DependencyProperty;


		public static readonly DependencyProperty MeasureSystemProperty = DependencyProperty.Register(nameof(MeasureSystem),
				typeof(MeasureSystem), typeof(DampingControlBlockView), new PropertyMetadata(null));


		#endregion

		#region [Properties]

		public UnitMeasure LengthUnitMeasure
		{
			get { return (UnitMeasure)GetValue(LengthUnitMeasureProperty); }
			private set { SetValue(LengthUnitMeasurePropertyKey, value); }
		}

		public UnitMeasure GaugeUnitMeasure
		{
			get { return (UnitMeasure)GetValue(GaugeUnitMeasureProperty); }
			private set { SetValue(GaugeUnitMeasurePropertyKey, value); }
		}

		public MeasureSystem MeasureSystem
		{
			get { return (MeasureSystem)GetValue(MeasureSystemProperty); }
			set { SetValue(MeasureSystemProperty, value); }
		}

		#endregion

		public DampingControlBlockView()
		{
			DataContextChanged += DampingControl_DataContextChanged;
			InitializeComponent();
			// Starts on the international table at index 0 to match m_DisplayedSystem below; the
			// Loaded handler then remaps to the actual current system.
			comboBoxWireSize.ItemsSource = m_InternationalGauges.AsReadOnly();
			comboBoxWireSize.SelectedIndex = 0;
			m_DisplayedSystem = MeasureSystem.International;
			Loaded += DampingControlBlockView_Loaded;
			Unloaded += DampingControlBlockView_Unloaded;
			MeasureSystem = MeasureSystem.CurrentMeasureSystem;
		}

		#region [Event Handlers]

		private void DampingControlBlockView_Unloaded(object sender, RoutedEventArgs e)
		{
			// Detaches from the static event so it no longer reaches this view after unloading.
			MeasureSystem.CurrentSystemChanged -= MeasureSystem_CurrentSystemChanged;
		}

		private void DampingControlBlockView_Loaded(object sender, RoutedEventArgs e)
		{
			evaluateSystem();
			// Removing before adding keeps a view that is loaded more than once from receiving
			// each change twice.
			MeasureSystem.CurrentSystemChanged -= MeasureSystem_CurrentSystemChanged;
			MeasureSystem.CurrentSystemChanged += MeasureSystem_CurrentSystemChanged;
		 }

		private void MeasureSystem_CurrentSystemChanged(object sender, EventArgs e)
		{
			evaluateSystem();
			MeasureSystem = MeasureSystem.CurrentMeasureSystem ;
		}

		/// <summary>
		/// Converts the shown length and remaps the gauge to the other system's nearest entry, then
		/// recomputes. Called on every load too; the length is converted only when its system differs.
		/// </summary>
		private void evaluateSystem()
		{
			// Guards against running before the named elements exist; the unit properties below
			// are still updated.
			if (textBlockWireGaugeMU != null && textBlockWireLengthMU != null)
			{
				// Without a selected gauge there is nothing to remap, so the length is left
				// unconverted and m_DisplayedSystem unchanged.
				if (comboBoxWireSize.SelectedItem is double)
				{
					double wireSize = (double)comboBoxWireSize.SelectedItem;
					double length = numberBoxWireLength.Value;

					if (MeasureSystem.CurrentMeasureSystem == MeasureSystem.International)
					{ 
						SetWireGauge(wireSize, m_InternationalGauges);
						numberBoxWireLength.Maximum = 1000;
						// Example: the box shows 100 while m_DisplayedSystem is Imperial;
						// switching to International turns it into about 30.48 meters.
						if (m_DisplayedSystem != MeasureSystem.CurrentMeasureSystem)
							length = UnitMeasure.Foot.ConvertTo(length, UnitMeasure.Meter);
						numberBoxWireLength.Value = length;
					}
					else
					{
						SetWireGauge(wireSize, m_ImperialGauges);
						// The maximum is set before the value, so a length converted to feet is
						// paired with the matching feet bound.
						numberBoxWireLength.Maximum = UnitMeasure.Meter.ConvertTo(1000, UnitMeasure.Foot);
						if (m_DisplayedSystem != MeasureSystem.CurrentMeasureSystem)
							length = UnitMeasure.Meter.ConvertTo(length, UnitMeasure.Foot);
						numberBoxWireLength.Value = length;
					}
					// Recorded after converting, so a later call for the same system does not
					// convert the length again.
					m_DisplayedSystem = MeasureSystem.CurrentMeasureSystem;
					ComputeImpedance();
				}
			}

			if (MeasureSystem.CurrentMeasureSystem == MeasureSystem.International)
			{
				GaugeUnitMeasure = UnitMeasure.SquaredMillimiter;
				LengthUnitMeasure = UnitMeasure.Meter;
			}
			else
			{
				GaugeUnitMeasure = UnitMeasure.None;
				LengthUnitMeasure = UnitMeasure.Foot;
			}
		}

		private void DampingControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			object oldValue = (object)e.OldValue;
			object newValue = (object)e.NewValue;
		}

		#endregion

		#region [Private Methods]

		private void ComputeImpedance()
		{
			// SelectedIndex -1 means no gauge is chosen and the previous result is kept.
			if (comboBoxWireSize.SelectedIndex != -1)
			{
				double length = numberBoxWireLength.Value;
				// The formula works in meters, so an imperial length in feet is converted first;
				// the gauge value is used as listed.
				if (MeasureSystem.CurrentMeasureSystem == MeasureSystem.Imperial)
					length = UnitMeasure.Foot.ConvertTo(length, UnitMeasure.Meter);
				var computedImpedance = ComputeImpedance((double)comboBoxWireSize.SelectedItem, length);
				numberBoxComputedImpedance.Value = computedImpedance;
			}

		}

		/// <summary>
		/// Example: a computed 0.7 is written as -0.7, and 3.5 becomes -2 after clamping; nothing
		/// happens if the DataContext is not a DampingControlBlockViewModel.
		/// </summary>
		void OnApplyToClick(object sender, RoutedEventArgs e)
		{
			double computedValue = numberBoxComputedImpedance.Value;
			var vm = DataContext as DampingControlBlockViewModel;
			if (vm != null)
				vm.DampingFactor.Model.EditableState = (-computedValue).Clamp(MIN_IMPEDANCE, MAX_IMPEDANCE);
		}

		private void numberBoxWireLength_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			ComputeImpedance();
		}

		private void comboBoxWireSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			ComputeImpedance();
		}

		private void SetWireGauge(double oldValue, double[] gauges)
		{
			// Detaching the handler keeps the index reset and table swap from triggering
			// ComputeImpedance on a transient selection; reattaching before the final selection
			// lets that one recompute.
			comboBoxWireSize.SelectionChanged -= comboBoxWireSize_SelectionChanged;
			comboBoxWireSize.SelectedIndex = 0;
			comboBoxWireSize.ItemsSource = gauges.AsReadOnly();
			comboBoxWireSize.SelectionChanged += comboBoxWireSize_SelectionChanged;
			comboBoxWireSize.SelectedIndex = GetClosestValueIndex(oldValue, gauges);
		}

		#endregion

		#region [Private Static Methods]

		/// <summary>
		/// Example: gauge 0.5 and 10 m give 0.035 × 10 / 0.5 = 0.7.
		/// </summary>
		private static double ComputeImpedance(double wireSize, double wireLength)
		{
			return Math.Round((CONVERSION_FACTOR * 2) * wireLength / wireSize, 1);
		}

		/// <summary>
		/// A negative search result is the complement of the insertion point, which is then moved
		/// to the nearer neighbour, with ties going to the upper entry. Example: 1.1 in the
		/// international table inserts at index 4 (1.25), but index 3 (1) is closer, so 3 is
		/// returned; values above 10 are limited to the last index.
		/// </summary>
		private static int GetClosestValueIndex(double value, double[] values)
		{
			int index = values.BinarySearch(value);
			if(index < 0)
			{
				index = ~index;
			}

			if (index >= values.Length)
				index = values.Length - 1;

			if (index > 0 && Math.Abs(values[index - 1] - value) < Math.Abs(values[index] - value))
				index = index - 1;

			return index;
		}

		#endregion
	}
}
