namespace DalroVio.Audio.Models.Adau.UI.Base
{
    using System;
    using Caliburn.Micro;
    using DalroVio.Audio.Models.Adau.Base;
    using DalroVio.Extensions;
    using Armonia.Common;
    using System.Windows;
    using System.Windows.Controls;
    using DalroVio.Globalization;

    /// <summary>
    /// Interaction logic for DampingControl.xaml
    /// </summary>
    public partial class DampingControl : UserControl
    {
        #region Constants
        /// <summary>
        /// The conversion factor used to compute the wire impedance.
        /// </summary>
        private const double CONVERSION_FACTOR = 0.0175;
        /// <summary>
        /// The minimum impedance
        /// </summary>
        private const double MIN_IMPEDANCE = -2;
        /// <summary>
        /// The maximum impedance
        /// </summary>
        private const double MAX_IMPEDANCE = 2;
        #endregion

        #region Fields
        /// <summary>
        /// The imperial gauges
        /// </summary>
        private static readonly double[] m_ImperialGauges = new double[] { .259, .325, .412, .519, .653, .823, 1.04, 1.31, 1.65, 2.08, 2.63, 3.31, 4.15, 5.27, 6.62, 8.35, 10.6, 13.3 };
        /// <summary>
        /// The international gauges
        /// </summary>
        private static readonly double[] m_InternationalGauges = new double[] { 0.25, 0.5, 0.75, 1, 1.25, 1.5, 1.75, 2, 2.25, 2.5, 2.75, 3, 3.25, 3.5, 3.75, 4, 4.25, 4.5, 4.75, 5, 5.25, 5.5, 5.75, 6, 6.25, 6.5, 6.75, 7, 7.25, 7.5, 7.75, 8, 8.25, 8.5, 8.75, 9, 9.25, 9.5, 9.75, 10 };

        private static readonly DependencyPropertyKey LengthUnitMeasurePropertyKey = DependencyProperty.RegisterReadOnly("LengthUnitMeasure", typeof(UnitMeasure), typeof(DampingControl),
            new FrameworkPropertyMetadata(UnitMeasure.Meter));

        //Static, immutable either.
        /// <summary>
        /// The DependencyProperty backing the LengthUnitMeasureProperty
        /// </summary>
        public static readonly DependencyProperty LengthUnitMeasureProperty = LengthUnitMeasurePropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey GaugeUnitMeasurePropertyKey = DependencyProperty.RegisterReadOnly("GaugeUnitMeasure", typeof(UnitMeasure), typeof(DampingControl),
            new FrameworkPropertyMetadata(UnitMeasure.SquaredMillimiter));

        //Static, immutable either.
        /// <summary>
        /// The DependencyProperty backing the GaugeUnitMeasureProperty
        /// </summary>
        public static readonly DependencyProperty GaugeUnitMeasureProperty = GaugeUnitMeasurePropertyKey.DependencyProperty;
        /// <summary>
        /// The measure system property key
        /// </summary>
        public static readonly DependencyPropertyKey MeasureSystemPropertyKey = DependencyProperty.RegisterReadOnly("MeasureSystem", typeof(MeasureSystem), typeof(DampingControl), new PropertyMetadata(null));
        //Static, immutable either.
        /// <summary>
        /// The DependencyProperty backing the MeasureSystemProperty
        /// </summary>
        public static readonly DependencyProperty MeasureSystemProperty = MeasureSystemPropertyKey.DependencyProperty;
        #endregion

        #region Properties
        /// <summary>
        /// Gets the length unit measure.
        /// </summary>
        /// <value>The length unit measure.</value>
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
        /// Gets the gauge unit measure.
        /// </summary>
        /// <value>The gauge unit measure.</value>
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
        /// Gets or sets the measure system.
        /// </summary>
        /// <value>The measure system.</value>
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

        #region Methods
        /// <summary>
        /// Computes the speaker segment impedance.
        /// </summary>
        /// <param name="wireSize">Size of the wire in mm2.</param>
        /// <param name="wireLength">Length of the wire in meters.</param>
        /// <returns>The impedance segment formed by the wire.</returns>
        private static double ComputeImpedance(double wireSize, double wireLength)
        {
            // The length is counted twice, and the result is rounded to one decimal. Example: 10 m
            // of 1.5 mm² gives 0.0175 * 2 * 10 / 1.5 = 0.233, stored as 0.2. A zero wire size
            // would divide by zero.
            double impedanceSegment = Math.Round(CONVERSION_FACTOR * 2 * wireLength / wireSize, 1);
            return impedanceSegment;
        }
        /// <summary>
        /// Gets the closest value index given a array of values.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="values">The values.</param>
        /// <returns>The index of the closest value.</returns>
        private static int GetClosestValueIndex(double value, double[] values)
        {
            // BinarySearch needs the array sorted ascending, and both gauge tables are. A miss
            // returns the bitwise complement of the index of the first larger element.
            int closestIndex = values.BinarySearch(value);

            if (closestIndex < 0)
            {
                closestIndex = ~closestIndex;
            }

            // A value above the last entry gives an insertion point equal to Length, so it is
            // clamped to the last entry.
            if (closestIndex >= values.Length)
            {
                closestIndex = values.Length - 1;
            }

            // This checks the lower neighbour too. A tie keeps the upper entry because the test is
            // strict. Example: 1.1 in the international table lands on 1.25 (index 4), but 1 is
            // nearer, so the result is index 3. A value below the first entry gives 0.
            if (closestIndex > 0 && Math.Abs(values[closestIndex - 1] - value) < Math.Abs(values[closestIndex] - value))
            {
                closestIndex--;
            }

            return closestIndex;
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="DampingControl" /> class.
        /// </summary>
        public DampingControl()
        {
            this.InitializeComponent();

            // The international list and a selection at index 0 are set here. evaluateSystem casts
            // SelectedItem to double, so it must never be null when Loaded runs.
            this.comboBoxWireSize.ItemsSource = m_InternationalGauges.AsReadOnly();
            this.comboBoxWireSize.SelectedIndex = 0;

            this.Loaded += DampingControl_Loaded;
            this.Unloaded += DampingControl_Unloaded;
            // This is set after the Loaded and Unloaded handlers are attached. The unit labels are
            // set later, by evaluateSystem.
            this.MeasureSystem = MeasureSystem.CurrentMeasureSystem;
        }
        #endregion

        #region event handling
        /// <summary>
        /// Handles the Unloaded event the DampingControl user control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void DampingControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // CurrentSystemChanged is static, so a subscription left attached would keep this
            // control alive and updating after it leaves the tree.
            MeasureSystem.CurrentSystemChanged -= this.MeasureSystem_CurrentSystemChanged;
        }
        /// <summary>
        /// Handles the CurrentSystemChanged event the MeasureSystem.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="E:System.EventArgs" /> instance containing the event data.</param>
        private void MeasureSystem_CurrentSystemChanged(object sender, EventArgs e)
        {
            // The event may be raised off the UI thread. The combo box, editor and dependency
            // properties must be touched only on the dispatcher.
            Execute.OnUIThread(() =>
            {
                // The length value and gauge list are converted before the MeasureSystem property
                // reports the new system.
                this.evaluateSystem();
                this.MeasureSystem = MeasureSystem.CurrentMeasureSystem;
            });
        }
        /// <summary>
        /// Handles the Loaded event the DampingControl user control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void DampingControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.evaluateSystem();
            // Loaded can fire more than once. Removing the handler before adding it keeps exactly
            // one subscription.
            MeasureSystem.CurrentSystemChanged -= this.MeasureSystem_CurrentSystemChanged;
            MeasureSystem.CurrentSystemChanged += this.MeasureSystem_CurrentSystemChanged;
            this.MeasureSystem = MeasureSystem.CurrentMeasureSystem;

        }
        #endregion

        #region UI event handling
        /// <summary>
        /// Computes the impedance.
        /// </summary>
        private void ComputeImpedance()
        {
            // With no selection, SelectedItem is null and the cast below would throw.
            if (this.comboBoxWireSize.SelectedIndex != -1)
            {
                double wireLength = this.numberBoxWireLength.Value;
                // The formula expects meters. An imperial length is converted from feet, but the
                // gauge item is used as it stands.
                if (MeasureSystem.CurrentMeasureSystem == MeasureSystem.Imperial)
                {
                    wireLength = UnitMeasure.Foot.ConvertTo(wireLength, UnitMeasure.Meter);
                }
                double impedance = ComputeImpedance((double)this.comboBoxWireSize.SelectedItem, wireLength);
                this.numberBoxComputedImpedance.Value = impedance;
            }
        }
        /// <summary>
        /// Called when [apply to click].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void OnApplyToClick(object sender, RoutedEventArgs e)
        {
            double impedance = this.numberBoxComputedImpedance.Value;

            //Get the selected channel.
            var dataContext = this.DataContext as AdauBasedChannel;
            if (dataContext != null)
            {
                //Set the damping factor.
                // ReSharper disable once PossibleNullReferenceException
                dataContext.DampingController.DampingFactor.EditableState = -impedance.Clamp(MIN_IMPEDANCE, MAX_IMPEDANCE);
            }
        }
        /// <summary>
        /// Handles the ValueChanged event of the numberBoxWireLength control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedPropertyChangedEventArgs{Double}" /> instance containing the event data.</param>
        private void numberBoxWireLength_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            this.ComputeImpedance();
        }
        /// <summary>
        /// Handles the SelectionChanged event of the comboBoxWireSize control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SelectionChangedEventArgs" /> instance containing the event data.</param>
        private void comboBoxWireSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.ComputeImpedance();
        }

        /// <summary>
        /// Evaluates the system.
        /// </summary>
        private void evaluateSystem()
        {
            // This block runs only when both unit text blocks exist. The unit measure properties
            // below are set either way.
            if (this.textBlockWireGaugeMU != null && this.textBlockWireLengthMU != null)
            {
                double wireLength = this.numberBoxWireLength.Value;
                if (MeasureSystem.CurrentMeasureSystem == MeasureSystem.International)
                {
                    this.SetWireGauge((double)this.comboBoxWireSize.SelectedItem, m_InternationalGauges);
                    // Metric lengths are capped at 1000 m. The imperial branch uses the same 1000
                    // m expressed in feet.
                    this.numberBoxWireLength.Maximum = 1000;

                    // The current value is converted from feet only when the editor held an
                    // imperial length.
                    if (this.LengthUnitMeasure == UnitMeasure.Foot)
                    {
                        wireLength = UnitMeasure.Foot.ConvertTo(wireLength, UnitMeasure.Meter);
                        this.numberBoxWireLength.Value = wireLength;
                    }
                }
                else
                {
                    // The previous gauge is matched by number to the nearest entry of the new
                    // table, not converted between units.
                    this.SetWireGauge((double)this.comboBoxWireSize.SelectedItem, m_ImperialGauges);
                    this.numberBoxWireLength.Maximum = UnitMeasure.Meter.ConvertTo(1000, UnitMeasure.Foot);
                    if (this.LengthUnitMeasure == UnitMeasure.Meter)
                    {
                        wireLength = UnitMeasure.Meter.ConvertTo(wireLength, UnitMeasure.Foot);
                        this.numberBoxWireLength.Value = wireLength;
                    }
                }
                // The length and gauge both changed while the selection handler was detached, so
                // the impedance is recomputed once here.
                this.ComputeImpedance();
            }
            if (MeasureSystem.CurrentMeasureSystem == MeasureSystem.International)
            {
                this.GaugeUnitMeasure = UnitMeasure.SquaredMillimiter;
                this.LengthUnitMeasure = UnitMeasure.Meter;
            }
            else
            {
                this.GaugeUnitMeasure = UnitMeasure.None;
                this.LengthUnitMeasure = UnitMeasure.Foot;
            }

        }
        /// <summary>
        /// Sets the wire gauge.
        /// </summary>
        /// <param name="oldValue">The old value.</param>
        /// <param name="gauges">The gauges.</param>
        private void SetWireGauge(double oldValue, double[] gauges)
        {
            // The handler is detached while the list is swapped. The interim reset to 0 and the
            // ItemsSource change would otherwise recompute with a selection from the old list.
            this.comboBoxWireSize.SelectionChanged -= this.comboBoxWireSize_SelectionChanged;
            this.comboBoxWireSize.SelectedIndex = 0;
            this.comboBoxWireSize.ItemsSource = gauges.AsReadOnly();
            this.comboBoxWireSize.SelectionChanged += this.comboBoxWireSize_SelectionChanged;
            // The handler is attached again before this, so selecting the closest gauge triggers
            // one recompute with the new list.
            this.comboBoxWireSize.SelectedIndex = GetClosestValueIndex(oldValue, gauges);
        }
        #endregion
    }
}
