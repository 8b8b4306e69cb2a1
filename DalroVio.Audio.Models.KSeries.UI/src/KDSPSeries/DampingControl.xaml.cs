/*
 * Computes a suggested damping value from a wire length and a wire size picked from a fixed table,
 * and on request writes its negation into the bound channel's damping factor. The length box and
 * the gauge combo box both reach ComputeImpedance through their change handlers. evaluateSystem
 * swaps the gauge table, the length limit, the length value and the unit properties to match the
 * current measure system. It runs on Loaded and on each system-change event, which is hooked on
 * Loaded and unhooked on Unloaded. m_LengthSystem is the shared state that keeps a length from
 * being converted twice.
 */
using Caliburn.Micro;
using DalroVio.Extensions;
using DalroVio.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.KDSPSeries
{
	/// <summary>
	/// Interaction logic for DampingControl.xaml
	/// </summary>
	public partial class DampingControl : UserControl
	{





        private const double CONVERSION_FACTOR = 0.0175;
        /// <summary>
        /// Both gauge tables are sorted ascending, which the binary search in GetClosestValueIndex
        /// needs. The selected entry from either table is used directly as the divisor in
        /// ComputeImpedance.
        /// </summary>
        private static readonly double[] m_ImperialGauges = new double[] { 
            0.259, 0.325, 0.412, 0.519, 0.653, 0.823,
			1.04, 1.31, 1.65, 2.08, 2.63, 3.31,
			4.15, 5.27, 6.62, 8.35, 10.6, 13.3
        };
        /// <summary>
        /// Forty entries from 0.25 to 10.00 in steps of 0.25.
        /// </summary>
        private static readonly double[] m_InternationalGauges = new double[] {
			0.25, 0.50, 0.75, 1.00, 1.25, 1.50, 1.75, 2.00, 2.25, 2.50, 2.75,
			3.00, 3.25, 3.50, 3.75, 4.00, 4.25, 4.50, 4.75, 5.00, 5.25, 5.50,
			5.75, 6.00, 6.25, 6.50, 6.75, 7.00, 7.25, 7.50, 7.75, 8.00, 8.25,
			8.50, 8.75, 9.00, 9.25, 9.50, 9.75, 10.00
        };
        /// <summary>
        /// Range applied to the negated result in OnApplyToClick.
        /// </summary>
        private const double MIN_IMPEDANCE = -2.0;
        private const double MAX_IMPEDANCE = 2.0;
        // System whose unit the length editor currently holds; the editor starts in metres.
        private MeasureSystem m_LengthSystem = MeasureSystem.International;


        #region LengthMU
        /// <summary>
        /// Read-only dependency properties: XAML and outside code can read and bind them, and only
        /// this class sets them, through the private setters.
        /// </summary>
        private static readonly DependencyPropertyKey LengthUnitMeasurePropertyKey = DependencyProperty.RegisterReadOnly("LengthUnitMeasure",
             typeof(UnitMeasure),
             typeof(DampingControl),
             new FrameworkPropertyMetadata(UnitMeasure.Meter));
        public static readonly DependencyProperty LengthUnitMeasureProperty = LengthUnitMeasurePropertyKey.DependencyProperty;

        public UnitMeasure LengthUnitMeasure
        {
            get { return (UnitMeasure)GetValue(LengthUnitMeasureProperty); }
            private set { SetValue(LengthUnitMeasurePropertyKey, value); }
        }
        #endregion


        #region GaugeUnitMeasure
        private static readonly DependencyPropertyKey GaugeUnitMeasurePropertyKey = DependencyProperty.RegisterReadOnly("GaugeUnitMeasure",
             typeof(UnitMeasure),
             typeof(DampingControl),
             new FrameworkPropertyMetadata(UnitMeasure.SquaredMillimiter));
        public static readonly DependencyProperty GaugeUnitMeasureProperty = GaugeUnitMeasurePropertyKey.DependencyProperty;

        public UnitMeasure GaugeUnitMeasure
        {
            get { return (UnitMeasure)GetValue(GaugeUnitMeasureProperty); }
            private set { SetValue(GaugeUnitMeasurePropertyKey, value); }
        }
        #endregion


        #region MeasureSystem
        public static readonly DependencyPropertyKey MeasureSystemPropertyKey =
            DependencyProperty.RegisterReadOnly(nameof(MeasureSystem), typeof(MeasureSystem), typeof(DampingControl), new PropertyMetadata(default(MeasureSystem)));
        public static readonly DependencyProperty MeasureSystemProperty = MeasureSystemPropertyKey.DependencyProperty;

        public MeasureSystem MeasureSystem
        {
            get { return (MeasureSystem)GetValue(MeasureSystemProperty); }
            private set { SetValue(MeasureSystemPropertyKey, value); }
        }
        #endregion

        public DampingControl()
		{
			InitializeComponent();

			// Starts on the international table to match the initial m_LengthSystem, and
			// evaluateSystem swaps it later.
			comboBoxWireSize.ItemsSource = m_InternationalGauges.AsReadOnly();
            comboBoxWireSize.SelectedIndex = 0;

            Loaded += DampingControl_Loaded;
			Unloaded += DampingControl_Unloaded;

            MeasureSystem = MeasureSystem.CurrentMeasureSystem;
        }

        private void DampingControl_Unloaded(object sender, RoutedEventArgs e)
        {
			// Stops reacting to system changes while unloaded, and DampingControl_Loaded hooks the
			// handler again if the control returns.
			MeasureSystem.CurrentSystemChanged -= MeasureSystem_CurrentSystemChanged;
		}

        private void MeasureSystem_CurrentSystemChanged(object sender, System.EventArgs e)
        {
            // Execute.OnUIThread runs both steps on the UI thread, which the control writes in
            // evaluateSystem need.
            Execute.OnUIThread(() =>
            {
                evaluateSystem();
                MeasureSystem = MeasureSystem.CurrentMeasureSystem;
            });
        }

        private void DampingControl_Loaded(object sender, RoutedEventArgs e)
		{
            evaluateSystem();
            // Removing before adding keeps a single subscription when Loaded fires again.
            MeasureSystem.CurrentSystemChanged -= MeasureSystem_CurrentSystemChanged;
            MeasureSystem.CurrentSystemChanged += MeasureSystem_CurrentSystemChanged;
            MeasureSystem = MeasureSystem.CurrentMeasureSystem;
        }

        private static double ComputeImpedance(double wireSize, double wireLength)
        {
            // Rounded to one decimal. With 20 m and size 1.00 it gives 2 * 0.0175 * 20 / 1.00 =
            // 0.7, and with 10 m and size 2.50 it gives 0.14, stored as 0.1.
            return System.Math.Round(2 * CONVERSION_FACTOR * wireLength / wireSize, 1);
        }

        private void ComputeImpedance()
        {
            // With no gauge selected, the previous result stays in the box.
            if (comboBoxWireSize.SelectedIndex != -1)
            {
                var length = numberBoxWireLength.Value;
                // The formula always takes metres, so a length in feet is converted first.
                if (MeasureSystem.CurrentMeasureSystem == MeasureSystem.Imperial)
                    length = UnitMeasure.Foot.ConvertTo(length, UnitMeasure.Meter);
                var result = ComputeImpedance((double)comboBoxWireSize.SelectedItem, length);
                numberBoxComputedImpedance.Value = result;
            }
        }

        private void OnApplyToClick(object sender, RoutedEventArgs e)
        {
            // The computed value is negated and clamped to MIN_IMPEDANCE..MAX_IMPEDANCE before it
            // becomes the damping factor's editable state, so a computed 0.7 is written as -0.7.
            // Nothing happens unless the DataContext is a KDSPChannel.
            var impedance = numberBoxComputedImpedance.Value;
			var control = DataContext as KDSPChannel;
			if (control != null)
				control.DampingController.DampingFactor.EditableState = (-impedance).Clamp(MIN_IMPEDANCE, MAX_IMPEDANCE);
        }

        private void numberBoxWireLength_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            ComputeImpedance();
        }

        private void comboBoxWireSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComputeImpedance();
        }

        static int GetClosestValueIndex(double value, double[] values)
        {
            // A negative result is the complement of the index of the first larger element, and an
            // exact match keeps its own index.
            int idx = values.BinarySearch(value);
            if (idx < 0)
                idx = ~idx;
            // Handle value outside array range
            if (idx >= values.Length)
                idx = values.Length - 1;
            // Test immediate left to see if it's closer
            if (idx > 0 && System.Math.Abs(values[idx - 1] - value) < System.Math.Abs(values[idx] - value))
                idx--;
            // For example, 1.1 in the international table lands before 1.25 at index 4, and 1.00
            // at index 3 is 0.1 away against 0.15, so 3 is returned. On a tie the larger entry
            // wins, and values beyond either end give the first or last index.
            return idx;
        }
        private void SetWireGauge(double oldValue, double[] gauges)
        {
            // With the handler detached, resetting the index and swapping the list do not trigger
            // a recompute midway through the switch.
            comboBoxWireSize.SelectionChanged -= comboBoxWireSize_SelectionChanged;
            comboBoxWireSize.SelectedIndex = 0;
            comboBoxWireSize.ItemsSource = gauges.AsReadOnly();
            comboBoxWireSize.SelectionChanged += comboBoxWireSize_SelectionChanged;
            // The handler is reattached first, so that picking the entry nearest the old value
            // recomputes if the index changes. The old value comes from the other table, so 0.823
            // maps to 0.75 in the international list.
            comboBoxWireSize.SelectedIndex = GetClosestValueIndex(oldValue, gauges);
        }

        /// <summary>
        /// Switches the gauge list, the length limit, the current length and the unit labels to the
        /// current measure system. The length is converted only when the editor still holds the
        /// other system's unit.
        /// </summary>
        private void evaluateSystem()
        {
            if (textBlockWireGaugeMU != null && textBlockWireLengthMU != null)
            {
                var length = numberBoxWireLength.Value;
                if (MeasureSystem.CurrentMeasureSystem == MeasureSystem.International)
                {
                    SetWireGauge((double)comboBoxWireSize.SelectedItem, m_InternationalGauges);

                    // The limit is 1000 m here, and below the same 1000 m is expressed in feet.
                    numberBoxWireLength.Maximum = 1000;

                    // On a repeated call for the same system, m_LengthSystem already matches and
                    // the length is written back unchanged.
                    if (m_LengthSystem != MeasureSystem.International)
                        length = UnitMeasure.Foot.ConvertTo(length, UnitMeasure.Meter);
                    m_LengthSystem = MeasureSystem.International;
                    numberBoxWireLength.Value = length;
                }
                else
                {
                    SetWireGauge((double)comboBoxWireSize.SelectedItem, m_ImperialGauges);

                    numberBoxWireLength.Maximum = UnitMeasure.Meter.ConvertTo(1000.0, UnitMeasure.Foot);

                    if (m_LengthSystem == MeasureSystem.International)
                        length = UnitMeasure.Meter.ConvertTo(length, UnitMeasure.Foot);
                    // This stores the current system rather than Imperial, and the checks treat
                    // any non-international system as holding feet.
                    m_LengthSystem = MeasureSystem.CurrentMeasureSystem;
                    numberBoxWireLength.Value = length;
                }
                // The explicit recompute covers the case where the gauge reselection leaves the
                // index unchanged and raises no event.
                ComputeImpedance();
            }

            if (MeasureSystem.CurrentMeasureSystem == MeasureSystem.International)
            {
                GaugeUnitMeasure = UnitMeasure.SquaredMillimiter;
                LengthUnitMeasure = UnitMeasure.Meter;
            }
            else
            {
                // No gauge unit is published for the imperial table.
                GaugeUnitMeasure = UnitMeasure.None;
                LengthUnitMeasure = UnitMeasure.Foot;
            }
        }
    }
}
