/*
 * Calculates a wire's damping value from its size and length, and lets the user apply the negated,
 * clamped result to the bound channel's damping factor. The wire size comes from a combo box
 * showing one of two fixed gauge lists, one per measure system, and the length comes from a number
 * box in meters or feet. When the current measure system changes, evaluateSystem converts the
 * length, moves the selection to the nearest gauge in the other list, resets the length maximum
 * and updates the read-only unit properties. The subscription to system changes is made on Loaded
 * and dropped on Unloaded.
 */
using Armonia.Common;
using DalroVio.Controls;
using DalroVio.Extensions;
using DalroVio.Globalization;
using Caliburn.Micro;
using System;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.DSP4.UI
{
    public partial class DampingControl : UserControl
    {
        const double CONVERSION_FACTOR = 0.0175;
        const double MIN_IMPEDANCE = -2;
        const double MAX_IMPEDANCE = +2;

        /// <summary>
        /// Both lists are sorted ascending, as the binary search in getClosestValueIndex requires.
        /// </summary>
        static readonly double[] m_ImperialGauges = new[] {
            0.259, 
            0.325, 
            0.412, 
            0.519, 
            0.653, 
            0.823, 
            1.040, 
            1.310, 
            1.650, 
            2.080, 
            2.630, 
            3.310, 
            4.150, 
            5.270, 
            6.620, 
            8.350, 
            10.600, 
            13.300,
        };
        static readonly double[] m_InternationalGauges = new[] {
            0.25, 
            0.5, 
            0.75, 
            1, 
            1.25, 
            1.5, 
            1.75, 
            2, 
            2.25, 
            2.5,
            2.75, 
            3, 
            3.25, 
            3.5, 
            3.75, 
            4, 
            4.25, 
            4.5, 
            4.75, 
            5, 
            5.25, 
            5.5,
            5.75, 
            6, 
            6.25, 
            6.5, 
            6.75, 
            7, 
            7.25, 
            7.5, 
            7.75, 
            8, 
            8.25, 
            8.5,
            8.75, 
            9, 
            9.25, 
            9.5, 
            9.75, 
            10
        };

        /// <summary>
        /// These are read-only dependency properties set through the private setters with their
        /// keys. LengthUnitMeasure also records which unit the number box currently shows, and
        /// evaluateSystem checks it before converting.
        /// </summary>
        static readonly DependencyPropertyKey LengthUnitMeasurePropertyKey = DependencyProperty.RegisterReadOnly(nameof(LengthUnitMeasure),
            typeof(UnitMeasure),
            typeof(DampingControl),
            new FrameworkPropertyMetadata(UnitMeasure.Meter));

        public static readonly DependencyProperty LengthUnitMeasureProperty = LengthUnitMeasurePropertyKey.DependencyProperty;

        static readonly DependencyPropertyKey GaugeUnitMeasurePropertyKey = DependencyProperty.RegisterReadOnly(nameof(GaugeUnitMeasure),
            typeof(UnitMeasure),
            typeof(DampingControl),
            new FrameworkPropertyMetadata(UnitMeasure.SquaredMillimiter));

        public static readonly DependencyProperty GaugeUnitMeasureProperty = GaugeUnitMeasurePropertyKey.DependencyProperty;

        public static readonly DependencyPropertyKey MeasureSystemPropertyKey = DependencyProperty.RegisterReadOnly(nameof(MeasureSystem),
            typeof(MeasureSystem),
            typeof(DampingControl),
            new PropertyMetadata(null));
        public static readonly DependencyProperty MeasureSystemProperty = MeasureSystemPropertyKey.DependencyProperty;

        public DampingControl()
        {
            InitializeComponent();

            // Starts in the international list at its first entry. Loaded then re-evaluates
            // against the current measure system.
            comboBoxWireSize.ItemsSource = m_InternationalGauges.AsReadOnly();
            comboBoxWireSize.SelectedIndex = 0;
            Loaded += DampingControl_Loaded;
            Unloaded += DampingControl_Unloaded;
            MeasureSystem = MeasureSystem.CurrentMeasureSystem;
        }

        private void DampingControl_Unloaded(object sender, RoutedEventArgs e)
        {
            MeasureSystem.CurrentSystemChanged -= MeasureSystem_CurrentSystemChanged;
        }

        /// <summary>
        /// Rounds to one decimal place, with the length in meters. For example, size 2.5 and length
        /// 50 give 0.035 × 50 / 2.5 = 0.7.
        /// </summary>
        private static double computeImpedance(double wireSize, double wireLength)
        {
            return Math.Round(0.035 * wireLength / wireSize, 1);
        }


        /// <summary>
        /// Returns the index of the entry nearest to value. A negative search result is the
        /// complement of the first larger entry's index. Past the end, the index is clamped to the
        /// last entry, and the entry before wins only if it is strictly closer, so ties go to the
        /// larger entry. For example, 2.1 in the international list lands at index 8 (2.25); index
        /// 7 (2.0) is 0.1 away against 0.15, so 7 is returned. A value of 20 clamps to 39, and 0.1
        /// stays at 0.
        /// </summary>
        private static int getClosestValueIndex(double value, double[] values)
        {
            int index = values.BinarySearch(value);
            if (index < 0)
            {
                // the actual closest value can be before or after
                index = ~index;
            }
            if (index >= values.Length)
            {
                index = values.Length - 1;
            }
            if (index > 0 && Math.Abs(values[index - 1] - value) < Math.Abs(values[index] - value))
            {
                index--;
            }
            return index;
        }

        private void MeasureSystem_CurrentSystemChanged(object sender, EventArgs e)
        {
            // Runs on the UI thread because it reads and changes controls. evaluateSystem runs
            // before the MeasureSystem property is updated.
            Execute.OnUIThread(() =>
            {
                evaluateSystem();
                MeasureSystem = MeasureSystem.CurrentMeasureSystem;
            });
        }

        private void DampingControl_Loaded(object sender, RoutedEventArgs e)
        {
            evaluateSystem();

            // Removing before adding keeps a single subscription if Loaded is raised again without
            // an Unloaded in between.
            MeasureSystem.CurrentSystemChanged -= MeasureSystem_CurrentSystemChanged;
            MeasureSystem.CurrentSystemChanged += MeasureSystem_CurrentSystemChanged;

            MeasureSystem = MeasureSystem.CurrentMeasureSystem;
        }

        private void computeImpedance()
        {
            // With no selection there is no size to divide by, so the displayed value is left as
            // it is.
            if (comboBoxWireSize.SelectedIndex != -1)
            {
                var currentValue = numberBoxWireLength.Value;
                if (MeasureSystem.CurrentMeasureSystem == MeasureSystem.Imperial)
                {
                    // the whole calculation is based on meters
                    currentValue = UnitMeasure.Foot.ConvertTo(currentValue, UnitMeasure.Meter);
                }

                double impedance = computeImpedance((double)comboBoxWireSize.SelectedItem, currentValue);
                numberBoxComputedImpedance.Value = impedance;
            }
        }

        private void OnApplyToClick(object sender, RoutedEventArgs e)
        {
            // The computed value is negated and clamped to −2…+2 before it is written. For
            // example, 0.7 becomes −0.7 and 3.5 becomes −2. Nothing is written unless the data
            // context is a DSP4Channel.
            double impedance = numberBoxComputedImpedance.Value;

            if (DataContext is DSP4Channel channel)
            {
                channel.DampingController.DampingFactor.EditableState = (-impedance).Clamp(MIN_IMPEDANCE, MAX_IMPEDANCE);
            }
        }

        private void numberBoxWireLength_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            computeImpedance();
        }

        private void comboBoxWireSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            computeImpedance();
        }

        /// <summary>
        /// Converts the displayed length and swaps the gauge list whenever the system flips, then
        /// recomputes. The length is converted only when the displayed unit differs from the
        /// system's unit, so running this twice for the same system converts it once.
        /// </summary>
        private void evaluateSystem()
        {
            // The length and gauge work needs both unit text blocks, while the unit properties
            // below are set either way. LengthUnitMeasure still holds the previously shown unit at
            // this point, which is why it is updated only at the end.
            if (textBlockWireGaugeMU != null && textBlockWireLengthMU != null)
            {
                var currentLength = numberBoxWireLength.Value;
                if (MeasureSystem.CurrentMeasureSystem == MeasureSystem.International)
                {
                    // Selects the gauge in the target list whose value is nearest to the currently
                    // selected size.
                    SetWireGauge((double)comboBoxWireSize.SelectedItem, m_InternationalGauges);
                    numberBoxWireLength.Maximum = 1000;
                    if (LengthUnitMeasure == UnitMeasure.Foot)
                    {
                        currentLength = UnitMeasure.Foot.ConvertTo(currentLength, UnitMeasure.Meter);
                        numberBoxWireLength.Value = currentLength;
                    }
                }
                else
                {
                    SetWireGauge((double)comboBoxWireSize.SelectedItem, m_ImperialGauges);
                    // The limit stays at 1000 meters in either system and is expressed in feet for
                    // imperial.
                    numberBoxWireLength.Maximum = UnitMeasure.Meter.ConvertTo(1000, UnitMeasure.Foot);
                    if (LengthUnitMeasure == UnitMeasure.Meter)
                    {
                        currentLength = UnitMeasure.Meter.ConvertTo(currentLength, UnitMeasure.Foot);
                        numberBoxWireLength.Value = currentLength;
                    }
                }
                // Runs after any length conversion, so the result uses the converted length.
                computeImpedance();
            }

            if (MeasureSystem.CurrentMeasureSystem == MeasureSystem.International)
            {
                GaugeUnitMeasure = UnitMeasure.SquaredMillimiter;
                LengthUnitMeasure = UnitMeasure.Meter;
            }
            else
            {
                // Imperial gauges are shown without a unit.
                GaugeUnitMeasure = UnitMeasure.None;
                LengthUnitMeasure = UnitMeasure.Foot;
            }
        }

        private void SetWireGauge(double oldValue, double[] gauges)
        {
            // The handler is detached while index 0 is selected and the list is swapped, so those
            // passing selections do not recompute. It is attached again before the final
            // selection, so that selection does recompute.
            comboBoxWireSize.SelectionChanged -= comboBoxWireSize_SelectionChanged;
            comboBoxWireSize.SelectedIndex = 0;
            comboBoxWireSize.ItemsSource = gauges.AsReadOnly();
            comboBoxWireSize.SelectionChanged += comboBoxWireSize_SelectionChanged;
            comboBoxWireSize.SelectedIndex = getClosestValueIndex(oldValue, gauges);
        }

        public UnitMeasure LengthUnitMeasure
        {
            get => (UnitMeasure)GetValue(LengthUnitMeasureProperty);
            private set => SetValue(LengthUnitMeasurePropertyKey, value);
        }

        public UnitMeasure GaugeUnitMeasure
        {
            get => (UnitMeasure)GetValue(GaugeUnitMeasureProperty);
            private set => SetValue(GaugeUnitMeasurePropertyKey, value);
        }
        public MeasureSystem MeasureSystem
        {
            get => (MeasureSystem)GetValue(MeasureSystemProperty);
            private set => SetValue(MeasureSystemPropertyKey, value);
        }
    }
}
