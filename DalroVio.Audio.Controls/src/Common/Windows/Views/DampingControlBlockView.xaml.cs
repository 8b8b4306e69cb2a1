namespace DalroVio.Audio.Common.Windows.Views
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    using Controls;

    using Globalization;

    using ViewModels;

    using Extensions;

    using DalroVio.Extensions;

    /// <summary>
    /// Represents the UserControl that allows the user to have an amplifier damping control.
    /// </summary>
    public partial class DampingControlBlockView : UserControl
    {
        #region [] Constants []

        /// <summary>
        /// Represents the factor used to convert wire length and gauge into resistance.
        /// </summary>
        private const double CONVERSION_FACTOR = 0.0175;

        /// <summary>
        /// Represents the minimum enabled impedance corresponding to slider minimum.
        /// </summary>
        private const double MIN_IMPEDANCE = -2;

        /// <summary>
        /// Represents the max enabled impedance corresponding to slider maximum.
        /// </summary>
        private const double MAX_IMPEDANCE = 2;

        /// <summary>
        /// Represents the array of the imperial gauge
        /// </summary>
        private static readonly double[] m_ImperialGauges =
        {
            0.259, 0.325, 0.412, 0.519, 0.653, 0.823, 1.040,
            1.31, 1.65, 2.08, 2.63, 3.31, 4.15, 5.27, 6.62, 8.35, 10.6,
            13.3
        };

        /// <summary>
        /// Represents the array of the international gauge
        /// </summary>
        private static readonly double[] m_InternationalGauges =
        { 0.25, 0.5, 0.75, 1.00, 1.25, 1.50, 1.75, 2.00, 2.25, 2.50, 2.75, 3.00, 3.25, 3.50, 3.75, 4.00, 4.25, 4.50, 4.75, 5.00,
            5.25, 5.50, 5.75, 6.00, 6.25, 6.50, 6.75, 7.00, 7.25, 7.50, 7.75, 8.00, 8.25, 8.50, 8.75, 9.00, 9.25, 9.50, 9.75, 10.00 };

        /// <summary>
        /// Represents the value of the corresponding dependency property of <see cref="GaugeUnitMeasure"/>
        /// </summary>
        private static readonly DependencyPropertyKey GaugeUnitMeasurePropertyKey =
        DependencyProperty.RegisterReadOnly(nameof(GaugeUnitMeasure), typeof(UnitMeasure), typeof(DampingControlBlockView),
            new FrameworkPropertyMetadata(UnitMeasure.SquaredMillimiter));

        /// <summary>
        /// Represents the value of the corresponding dependency property of <see cref="LengthUnitMeasure"/>
        /// </summary>
        private static readonly DependencyPropertyKey LengthUnitMeasurePropertyKey =
                    DependencyProperty.RegisterReadOnly(nameof(LengthUnitMeasure), typeof(UnitMeasure),
                    typeof(DampingControlBlockView), new FrameworkPropertyMetadata(UnitMeasure.Meter));

        /// <summary>
        /// DependencyProperty for the property <see cref="GaugeUnitMeasure"/>
        /// Represents the UnitMeasure that will be used to retrieve the gauge of wire. Read Only property.
        /// </summary>
        public static readonly DependencyProperty GaugeUnitMeasureProperty =
            GaugeUnitMeasurePropertyKey.DependencyProperty;

        /// <summary>
        /// Represents the value of the corresponding dependency property <see cref="LengthUnitMeasure"/>
        /// </summary>
        public static readonly DependencyProperty LengthUnitMeasureProperty =
            LengthUnitMeasurePropertyKey.DependencyProperty;

        /// <summary>
        /// Represents the value of the corresponding dependency property of <see cref="MeasureSystem"/>
        /// </summary>
        public static readonly DependencyPropertyKey MeasureSystemPropertyKey =
            DependencyProperty.RegisterReadOnly(nameof(MeasureSystem), typeof(MeasureSystem),
            typeof(DampingControlBlockView), new PropertyMetadata(null));

        /// <summary>
        /// DependencyProperty for the property <see cref="MeasureSystem"/>
        /// Represents the UnitMeasure that will be used to retrieve the measure system in use at the moment.
        /// Read-only property.
        /// </summary>
        public static readonly DependencyProperty MeasureSystemProperty =
            MeasureSystemPropertyKey.DependencyProperty;

        #endregion
        #region [] Properties []

        /// <summary>
        /// Gets a value that represents the UnitMeasure that will be used to retrieve the
        /// gauge of wire. Read Only property.
        /// </summary>
        public UnitMeasure GaugeUnitMeasure
        {
            get
            {
                return (UnitMeasure)GetValue(GaugeUnitMeasureProperty);
            }

            private set
            {
                SetValue(GaugeUnitMeasurePropertyKey, value);
            }
        }

        /// <summary>
        /// Gets a value that represents the UnitMeasure that will be used to retrieve deh length of
        /// wire. Read Only property.
        /// </summary>
        public UnitMeasure LengthUnitMeasure
        {
            get
            {
                return (UnitMeasure)GetValue(LengthUnitMeasureProperty);
            }

            private set
            {
                SetValue(LengthUnitMeasurePropertyKey, value);
            }
        }

        /// <summary>
        /// Gets a value that represents the UnitMeasure that will be used to retrieve the measure system
        /// in use at the moment. Read Only property.
        /// </summary>
        public MeasureSystem MeasureSystem
        {
            get
            {
                return (MeasureSystem)GetValue(MeasureSystemProperty);
            }

            private set
            {
                SetValue(MeasureSystemPropertyKey, value);
            }
        }

        #endregion
        #region [] Constructors []

        /// <summary>
        /// Initializes a new instance of <see cref="DampingControlBlockView"/> class.
        /// </summary>
        public DampingControlBlockView()
        {
            DataContextChanged += DampingControl_DataContextChanged;
            InitializeComponent();

            // Named controls exist only after InitializeComponent. The metric list goes in first,
            // matching the SquaredMillimiter and Meter defaults of the unit properties; Loaded
            // swaps it if the current system differs.
            comboBoxWireSize.ItemsSource = m_InternationalGauges.AsReadOnly();
            comboBoxWireSize.SelectedIndex = 0;

            Loaded += DampingControlBlockView_Loaded;
            Unloaded += DampingControlBlockView_Unloaded;

            MeasureSystem = MeasureSystem.CurrentMeasureSystem;
        }

        #endregion
        #region [] Methods []

        /// <summary>
        /// Handles the Unloaded event of the DampingControlBlockView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void DampingControlBlockView_Unloaded(object sender, RoutedEventArgs e)
        {
            // Loaded subscribes again, so the handler runs only while the view is loaded.
            MeasureSystem.CurrentSystemChanged -= MeasureSystem_CurrentSystemChanged;
        }

        /// <summary>
        /// Handles the Loaded event of the DampingControlBlockView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void DampingControlBlockView_Loaded(object sender, RoutedEventArgs e)
        {
            // Rerun on every load, because the system may have changed while the view was unloaded
            // and not listening.
            evaluateSystem();

            // Loaded can fire more than once per view, so the handler is removed before it is
            // added to keep a single subscription.
            MeasureSystem.CurrentSystemChanged -= MeasureSystem_CurrentSystemChanged;
            MeasureSystem.CurrentSystemChanged += MeasureSystem_CurrentSystemChanged;
            MeasureSystem = MeasureSystem.CurrentMeasureSystem;
        }

        /// <summary>
        /// Handles the CurrentSystemChanged event of the MeasureSystem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void MeasureSystem_CurrentSystemChanged(object sender, EventArgs e)
        {
            // The event may be raised off the UI thread, and controls and dependency properties
            // must be touched on the dispatcher thread.
            Caliburn.Micro.Execute.OnUIThread(() =>
            {
                evaluateSystem();
                MeasureSystem = MeasureSystem.CurrentMeasureSystem;
            });
        }

        /// <summary>
        /// Evaluates the measure system usage.
        /// </summary>
        private void evaluateSystem()
        {
            // The named controls are null until InitializeComponent has run; without them only the
            // unit properties below are updated.
            if (textBlockWireGaugeMU != null && textBlockWireLengthMU != null)
            {
                // Read before SetWireGauge replaces the list. With nothing selected it falls back
                // to 0.0, which maps to the smallest gauge.
                double oldValue = (comboBoxWireSize.SelectedItem as double?).GetValueOrDefault();
                double wireGauge = numberBoxWireLength.Value;

                if (MeasureSystem.CurrentMeasureSystem == MeasureSystem.International)
                {
                    SetWireGauge(oldValue, m_InternationalGauges);

                    // Maximum is set before the converted length is assigned, so the length goes
                    // in under the new unit's limit: 1000 m here, or its foot equivalent in the
                    // other branch.
                    numberBoxWireLength.Maximum = 1000;
                    wireGauge = LengthUnitMeasure == UnitMeasure.Foot
                        ? UnitMeasure.Foot.ConvertTo(wireGauge, UnitMeasure.Meter) : wireGauge;
                    numberBoxWireLength.Value = wireGauge;
                }
                else
                {
                    SetWireGauge(oldValue, m_ImperialGauges);

                    numberBoxWireLength.Maximum = UnitMeasure.Meter.ConvertTo(1000, UnitMeasure.Foot);
                    wireGauge = LengthUnitMeasure == UnitMeasure.Meter
                        ? UnitMeasure.Meter.ConvertTo(wireGauge, UnitMeasure.Foot) : wireGauge;
                    numberBoxWireLength.Value = wireGauge;
                }

                // While the list and length were being switched, the change handlers may have
                // computed an intermediate result, or not fired at all if nothing changed. This
                // call sets the final value.
                ComputeImpedance();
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

        /// <summary>
        /// Evaluates the Impedance using UnitMeasure. Use the proper formulae.
        /// </summary>
        private static double ComputeImpedance(double wireSize, double wireLength)
        {
            // Example: wire size 2.5 and 10 m give 2 × 0.0175 × 10 / 2.5 = 0.14, rounded to 0.1.
            // Math.Round rounds exact midpoints to the even digit by default.
            return Math.Round(2 * CONVERSION_FACTOR * wireLength / wireSize, 1);
        }

        /// <summary>
        /// Gets the index of the element of <paramref name="values"/> closest to <paramref name="value"/>.
        /// </summary>
        /// <param name="value">The value to look for.</param>
        /// <param name="values">The sorted values.</param>
        /// <returns>The index of the closest value.</returns>
        private static int GetClosestValueIndex(double value, double[] values)
        {
            // values must be non-empty and sorted ascending. A negative result is taken as the
            // complement of the insertion index, in the form Array.BinarySearch returns.
            int index = values.BinarySearch(value);

            if (index < 0)
            {
                index = ~index;
            }

            // Past the last entry the last index is used; for example, 20 on the metric list gives
            // 10.00.
            if (index >= values.Length)
            {
                index = values.Length - 1;
            }

            // The lower neighbour wins only when strictly closer, so ties go to the larger value.
            // On the metric list, 1.1 gives 1.00 (0.10 versus 0.15 away) and 1.125 gives 1.25.
            if (index > 0 && Math.Abs(values[index - 1] - value) < Math.Abs(values[index] - value))
            {
                index--;
            }

            return index;
        }

        /// <summary>
        /// Handles the DataContextChanged event of the DampingControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private void DampingControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            _ = e.OldValue;
            _ = e.NewValue;
        }

        /// <summary>
        /// Computes the impedance.
        /// </summary>
        private void ComputeImpedance()
        {
            // SelectedItem is cast to double below and would be null with no selection.
            if (comboBoxWireSize.SelectedIndex != -1)
            {
                double length = numberBoxWireLength.Value;

                // The formula takes metres, and only Imperial lengths are converted. Example: 100
                // ft is 30.48 m, which with 2.08 gives 0.5.
                if (MeasureSystem.CurrentMeasureSystem == MeasureSystem.Imperial)
                {
                    length = UnitMeasure.Foot.ConvertTo(length, UnitMeasure.Meter);
                }

                double impedance = ComputeImpedance((double)comboBoxWireSize.SelectedItem, length);
                numberBoxComputedImpedance.Value = impedance;
            }
        }

        /// <summary>
        /// Handles the Click event of the Button control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void OnApplyToClick(object sender, RoutedEventArgs e)
        {
            double impedance = numberBoxComputedImpedance.Value;
            var viewModel = DataContext as DampingControlBlockViewModel;

            if (viewModel != null)
            {
                // Negated and limited to MIN_IMPEDANCE..MAX_IMPEDANCE, so 0.5 gives -0.5 and 3.2
                // gives -2. With a DataContext of any other type, nothing is applied.
                viewModel.DampingFactor.Model.EditableState = (-impedance).Clamp(MIN_IMPEDANCE,
                    MAX_IMPEDANCE);
            }
        }

        /// <summary>
        /// Handles the ValueChanged event of the numberBoxWireLength control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedPropertyChangedEventArgs&lt;System.Double&gt;"/> instance containing the event data.</param>
        private void numberBoxWireLength_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            ComputeImpedance();
        }

        /// <summary>
        /// Handles the SelectionChanged event of the comboBoxWireSize control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SelectionChangedEventArgs"/> instance containing the event data.</param>
        private void comboBoxWireSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComputeImpedance();
        }

        /// <summary>
        /// Sets the wire gauge.
        /// </summary>
        /// <param name="oldValue">The old value.</param>
        /// <param name="gauges">The gauges.</param>
        private void SetWireGauge(double oldValue, double[] gauges)
        {
            // Detached so the temporary selections made while the list is swapped do not recompute
            // with a mismatched gauge and length.
            comboBoxWireSize.SelectionChanged -= comboBoxWireSize_SelectionChanged;
            comboBoxWireSize.SelectedIndex = 0;
            comboBoxWireSize.ItemsSource = gauges.AsReadOnly();
            comboBoxWireSize.SelectionChanged += comboBoxWireSize_SelectionChanged;

            // Assigned after reattaching, so the handler fires when the index changes. Example:
            // 2.50 on the metric list maps to 2.63 on the imperial list (0.13 away, versus 0.42
            // for 2.08).
            comboBoxWireSize.SelectedIndex = GetClosestValueIndex(oldValue,
                gauges);
        }

        #endregion
    }
}
