/*
 * Computes a cable's impedance from a gauge picked from a fixed list and a typed length. It shows
 * the result, and on request writes its clamped negation into the bound channel's damping factor.
 * Switching between international and imperial units swaps the gauge list, converts the length and
 * its range, and updates two read-only unit properties. Every input change ends in the instance
 * ComputeImpedance, which reads the controls and calls the static formula.
 */
using DalroVio.Audio.Common;
using DalroVio.Entities.Components.Base;
using DalroVio.Extensions;
using DalroVio.Globalization;
using System;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.KDSPSeries
{
    public partial class DampingControl
    {
        private const double CONVERSION_FACTOR = 0.0175;
        private const double MIN_IMPEDANCE = -2.0;
        private const double MAX_IMPEDANCE = 2.0;

        /// <summary>
        /// internation gauges (mm2)
        /// </summary>
        private static readonly double[] m_InternationalGauges = new double[] { 0.25, 0.5, 0.75, 1.0, 1.25, 1.5, 1.75, 2.0, 2.25, 2.5, 2.75, 3.0, 3.25, 3.5, 3.75, 4.0, 4.25, 4.5, 4.75, 5.0, 5.25, 5.5, 5.75, 6.0, 6.25, 6.5, 6.75, 7.0, 7.25, 7.5, 7.75, 8.0, 8.25, 8.5, 8.75, 9.0, 9.25, 9.5, 9.75, 10.0 };
        /// <summary>
        /// imperial gauges (AWG)
        /// </summary>
        private static readonly double[] m_ImperialGauges = new double[] { 0.259, 0.325, 0.412, 0.519, 0.653, 0.823, 1.04, 1.31, 1.65, 2.08, 2.63, 3.31, 4.15, 5.27, 6.62, 8.35, 10.6, 13.3 };

        /// <summary>
        /// Rounds to one decimal: a 2.5 gauge over 10 m gives 0.035 * 10 / 2.5 = 0.14, shown as
        /// 0.1.
        /// </summary>
        private static double ComputeImpedance(double wireSize, double wireLength)
        {
            //From spec sheet => Z(ohms) = (0.035 * Length in Meters) / Wire Gauge in mm2
            return Math.Round(0.035 * wireLength / wireSize, 1);
        }

        private static int GetClosestValueIndex(double value, double[] values)
        {
            // Expects values sorted ascending; a negative result is taken as the complement of the
            // insertion point.
            int index = ArrayExtensions.BinarySearch(values, value);
            if (index < 0)
                index = ~index;
            // A value past the last entry falls back to the last index.
            if (index >= values.Length)
                index = values.Length - 1;
            // Moves to the lower neighbour only when it is strictly closer: for 1.1 between 1.0
            // and 1.25, 0.1 beats 0.15, so 1.0 wins; a tie keeps the upper entry.
            if (index > 0 && (Math.Abs(values[index - 1] - value) < Math.Abs(values[index] - value)))
                index--;
            return index;
        }

        #region Properties

        /// <summary>
        /// Only the private setter, through the key, can change this value. The default matches the
        /// international gauge list that the constructor loads.
        /// </summary>
        private static readonly DependencyPropertyKey LengthUnitMeasurePropertyKey = DependencyProperty.RegisterReadOnly("LengthUnitMeasure", typeof(UnitMeasure), typeof(DampingControl), new FrameworkPropertyMetadata(UnitMeasure.Meter));
        public static readonly DependencyProperty LengthUnitMeasureProperty = LengthUnitMeasurePropertyKey.DependencyProperty;
        public UnitMeasure LengthUnitMeasure
        {
            get => (UnitMeasure)GetValue(LengthUnitMeasureProperty);
            private set => SetValue(LengthUnitMeasurePropertyKey, value);
        }

        private static readonly DependencyPropertyKey GaugeUnitMeasurePropertyKey = DependencyProperty.RegisterReadOnly("GaugeUnitMeasure", typeof(UnitMeasure), typeof(DampingControl), new FrameworkPropertyMetadata(UnitMeasure.SquaredMillimiter));
        public static readonly DependencyProperty GaugeUnitMeasureProperty = GaugeUnitMeasurePropertyKey.DependencyProperty;
        public UnitMeasure GaugeUnitMeasure
        {
            get => (UnitMeasure)GetValue(GaugeUnitMeasureProperty);
            private set => SetValue(GaugeUnitMeasurePropertyKey, value);
        }

        #endregion Properties

        #region Constructors

        public DampingControl()
        {
            InitializeComponent();
            // Starts with the international gauges, with the first one, 0.25, selected.
            comboBoxWireSize.ItemsSource = m_InternationalGauges.AsReadOnly();
            comboBoxWireSize.SelectedIndex = 0;
        }

        #endregion Constructors

        #region Methods

        private void ComputeImpedance()
        {
            // Skips work while no gauge is selected.
            if (comboBoxWireSize.SelectedIndex != -1)
            {
                double wireLength = numberBoxWireLength.Value;
                // The formula expects meters, so an imperial length in feet is converted first.
                if ((MetricSystem)comboBoxMetricSystem.SelectedItem == MetricSystem.Imperial)
                {
                    wireLength = UnitMeasure.Foot.ConvertTo(wireLength, UnitMeasure.Meter);
                }
                double impedance = ComputeImpedance((double)comboBoxWireSize.SelectedItem, wireLength);
                numberBoxComputedImpedance.Value = impedance;
            }
        }

        /// <summary>
        /// The handler is detached while the index is reset and the list replaced, so no impedance
        /// is computed from a half-swapped list. It is reattached before the nearest gauge is
        /// chosen, so that choice triggers a recompute. The old gauge is matched to the new list by
        /// its raw number, not converted.
        /// </summary>
        private void SetWireGauge(double oldValue, double[] gauges)
        {
            //Block Load Event
            comboBoxWireSize.SelectionChanged -= comboBoxWireSize_SelectionChanged;
            //Change Value
            comboBoxWireSize.SelectedIndex = 0;
            //Update
            comboBoxWireSize.ItemsSource = gauges.AsReadOnly();
            //Unlock Load
            comboBoxWireSize.SelectionChanged += comboBoxWireSize_SelectionChanged;
            //Search Closest Value
            comboBoxWireSize.SelectedIndex = GetClosestValueIndex(oldValue, gauges);
        }

        #endregion Methods

        #region Events Handlers

        private void OnApplyToClick(object sender, RoutedEventArgs e)
        {
            double impedance = numberBoxComputedImpedance.Value;
            // Negates the impedance and clamps it to -2..2: 0.4 becomes -0.4 and 3.5 becomes -2.0.
            // Nothing happens unless the data context is a KDSPChannel.
            if (DataContext is KDSPChannel channel)
                channel.DampingController.DampingFactor.EditableState = (-impedance).Clamp(MIN_IMPEDANCE, MAX_IMPEDANCE);
        }

        private void numberBoxWireLength_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            ComputeImpedance();
        }

        private void comboBoxWireSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComputeImpedance();
        }

        private void comboBoxMetricSystem_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The null checks skip selection events raised before these text blocks are assigned.
            if (textBlockWireGaugeMU != null && textBlockWireLengthMU != null && comboBoxMetricSystem.SelectedIndex != -1)
            {
                MetricSystem metricSystem = (MetricSystem)comboBoxMetricSystem.SelectedItem;
                double wireLength = numberBoxWireLength.Value;
                //Set Wire Gauges
                if (metricSystem == MetricSystem.International)
                {
                    SetWireGauge((double)comboBoxWireSize.SelectedItem, m_InternationalGauges);
                    // The maximum is set before the value so the converted figure is not held to
                    // the old range. Switching to feet raises the limit to 1000 m expressed in
                    // feet before the larger number is written. The length is converted regardless
                    // of which system was active before.
                    numberBoxWireLength.Maximum = 1000.0;
                    wireLength = UnitMeasure.Foot.ConvertTo(wireLength, UnitMeasure.Meter);
                    numberBoxWireLength.Value = wireLength;
                    GaugeUnitMeasure = UnitMeasure.SquaredMillimiter;
                    LengthUnitMeasure = UnitMeasure.Meter;
                }
                else
                {
                    SetWireGauge((double)comboBoxWireSize.SelectedItem, m_ImperialGauges);
                    numberBoxWireLength.Maximum = UnitMeasure.Meter.ConvertTo(1000.0, UnitMeasure.Foot);
                    wireLength = UnitMeasure.Meter.ConvertTo(wireLength, UnitMeasure.Foot);
                    numberBoxWireLength.Value = wireLength;
                    // Imperial gauges are shown with no unit.
                    GaugeUnitMeasure = UnitMeasure.None;
                    LengthUnitMeasure = UnitMeasure.Foot;
                }
                //Computa Impedance
                ComputeImpedance();
            }
        }

        #endregion Events Handlers
    }
}
