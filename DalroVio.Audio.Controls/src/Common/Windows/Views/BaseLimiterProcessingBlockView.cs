namespace DalroVio.Audio.Common.Windows.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    using Controls;

    using DalroVio.Mathematics;

    using ViewModels;

    /// <summary>
    /// Represents a graphical representation of a PLPB Processing Block.
    /// </summary>
    public class BaseLimiterProcessingBlockView : Border
    {
        #region [] Constants []

        /// <summary>
        /// DependencyProperty for the property
        /// <see cref="DbuAdjustment"/>
        /// </summary>
        public static readonly DependencyProperty DbuAdjustmentProperty =
            DependencyProperty.Register(nameof(DbuAdjustment), typeof(double), typeof(BaseLimiterProcessingBlockView),
                new PropertyMetadata(0.0));

        /// <summary>
        /// DependencyProperty for the property <see cref="Label"/>
        /// </summary>
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register(nameof(Label), typeof(string), typeof(BaseLimiterProcessingBlockView),
                new FrameworkPropertyMetadata(string.Empty));

        /// <summary>
        /// DependencyProperty for the property <see cref="MathematicalFormula"/>
        /// </summary>
        public static readonly DependencyProperty MathematicalFormulaProperty =
            DependencyProperty.Register(nameof(MathematicalFormula), typeof(IMathematicalFormula),
                typeof(BaseLimiterProcessingBlockView), new PropertyMetadata(null));

        /// <summary>
        /// DependencyProperty for the property <see cref="NumericSecondaryValueFormat"/>
        /// </summary>
        public static readonly DependencyProperty NumericSecondaryValueFormatProperty =
            DependencyProperty.Register(nameof(NumericSecondaryValueFormat), typeof(string),
                typeof(BaseLimiterProcessingBlockView), new FrameworkPropertyMetadata("{0}"));

        /// <summary>
        /// DependencyProperty for the property <see cref="NumericSecondaryValueLabel"/>
        /// </summary>
        public static readonly DependencyProperty NumericSecondaryValueLabelProperty =
            DependencyProperty.Register(nameof(NumericSecondaryValueLabel), typeof(string),
                typeof(BaseLimiterProcessingBlockView), new FrameworkPropertyMetadata(string.Empty));

        /// <summary>
        /// DependencyProperty for the property <see cref="NumericValueFormat"/>
        /// </summary>
        public static readonly DependencyProperty NumericValueFormatProperty =
            DependencyProperty.Register(nameof(NumericValueFormat), typeof(string), typeof(BaseLimiterProcessingBlockView),
                new FrameworkPropertyMetadata("{0}"));

        /// <summary>
        /// DependencyProperty for the property <see cref="NumericValueLabel"/>
        /// </summary>
        public static readonly DependencyProperty NumericValueLabelProperty =
            DependencyProperty.Register(nameof(NumericValueLabel), typeof(string), typeof(BaseLimiterProcessingBlockView),
                new FrameworkPropertyMetadata(string.Empty));

        /// <summary>
        /// DependencyProperty for the property <see cref="OverrideMinimum"/>
        /// </summary>
        public static readonly DependencyProperty OverrideMinimumProperty =
            DependencyProperty.Register(nameof(OverrideMinimum), typeof(double), typeof(BaseLimiterProcessingBlockView),
                new PropertyMetadata(0.0));

        /// <summary>
        /// DependencyProperty for the property <see cref="SecondaryValue"/>
        /// </summary>
        public static readonly DependencyProperty SecondaryValueProperty =
            DependencyProperty.Register(nameof(SecondaryValue), typeof(double), typeof(BaseLimiterProcessingBlockView),
                new FrameworkPropertyMetadata(0.0));

        /// <summary>
        /// DependencyProperty for the property <see cref="ShowFreqShapingControls"/>
        /// </summary>
        public static readonly DependencyProperty ShowFreqShapingControlsProperty =
            DependencyProperty.Register(nameof(ShowFreqShapingControls), typeof(bool),
                typeof(BaseLimiterProcessingBlockView), new PropertyMetadata(false));

        /// <summary>
        /// DependencyProperty for the property <see cref="ShowLabel"/>
        /// </summary>
        public static readonly DependencyProperty ShowLabelProperty =
            DependencyProperty.Register(nameof(ShowLabel), typeof(bool), typeof(BaseLimiterProcessingBlockView),
                new FrameworkPropertyMetadata(false));

        /// <summary>
        /// DependencyProperty for the property <see cref="ShowNumericValues"/>
        /// </summary>
        public static readonly DependencyProperty ShowNumericValuesProperty =
            DependencyProperty.Register(nameof(ShowNumericValues), typeof(bool), typeof(BaseLimiterProcessingBlockView),
                new FrameworkPropertyMetadata(false));

        /// <summary>
        /// DependencyProperty for the property <see cref="ShowSecondaryValueLabel"/>
        /// </summary>
        public static readonly DependencyProperty ShowSecondaryValueLabelProperty =
            DependencyProperty.Register(nameof(ShowSecondaryValueLabel), typeof(bool), typeof(BaseLimiterProcessingBlockView),
                new FrameworkPropertyMetadata(false));

        /// <summary>
        /// DependencyProperty for the property <see cref="ShowSoftKneeControls"/>
        /// </summary>
        public static readonly DependencyProperty ShowSoftKneeControlsProperty =
            DependencyProperty.Register(nameof(ShowSoftKneeControls), typeof(bool), typeof(BaseLimiterProcessingBlockView),
                new PropertyMetadata(false));

        /// <summary>
        /// DependencyProperty for the property <see cref="ShowThresholdInDbu"/>
        /// </summary>
        public static readonly DependencyProperty ShowThresholdInDbuProperty =
            DependencyProperty.Register(nameof(ShowThresholdInDbu), typeof(bool), typeof(BaseLimiterProcessingBlockView),
                new PropertyMetadata(false));

        /// <summary>
        /// DependencyProperty for the property <see cref="Ticks"/>
        /// </summary>
        public static readonly DependencyProperty TicksProperty =
            DependencyProperty.Register(nameof(Ticks), typeof(DoubleCollection),
                typeof(BaseLimiterProcessingBlockView), new PropertyMetadata(new DoubleCollection()));

        /// <summary>
        /// DependencyProperty for the property <see cref="UseOverriddenMinimum"/>
        /// </summary>
        public static readonly DependencyProperty UseOverriddenMinimumProperty =
            DependencyProperty.Register(nameof(UseOverriddenMinimum), typeof(bool), typeof(BaseLimiterProcessingBlockView),
                new PropertyMetadata(false));

        /// <summary>
        /// DependencyProperty for the property <see cref="MajorTicksPass"/>
        /// </summary>
        public static readonly DependencyProperty MajorTicksPassProperty =
            DependencyProperty.Register(nameof(MajorTicksPass), typeof(double), typeof(BaseLimiterProcessingBlockView),
                new PropertyMetadata(10.0));

        /// <summary>
        /// DependencyProperty for the property <see cref="ShowSecondaryValue"/>
        /// </summary>
        public static readonly DependencyProperty ShowSecondaryValueProperty =
            DependencyProperty.Register(nameof(ShowSecondaryValue), typeof(bool), typeof(BaseLimiterProcessingBlockView),
                new PropertyMetadata(false));

        /// <summary>
        /// DependencyProperty for the property <see cref="TickFrequency"/>
        /// </summary>
        public static readonly DependencyProperty TickFrequencyProperty =
            DependencyProperty.Register(nameof(TickFrequency), typeof(double), typeof(BaseLimiterProcessingBlockView),
                new PropertyMetadata(1.0));

        #endregion
        #region [] Properties []

        /// <summary>
        /// Gets/Sets the value tha represents the difference between the Dbu corresponding to the DbTh on
        /// the AE side and the
        /// Dbu conversion applied by the Amp side.
        /// </summary>
        public double DbuAdjustment
        {
            // Defaults to 0.0. Bindings, styles and XAML read and write DbuAdjustmentProperty
            // through GetValue and SetValue directly, without passing through this wrapper. Logic
            // added to any accessor in this class would be skipped for them, so it belongs in a
            // property-changed callback in the metadata.
            get
            {
                return (double)GetValue(DbuAdjustmentProperty);
            }

            set
            {
                // SetValue stores a local value. It outranks style setters and replaces a one-way
                // binding on the property; a two-way binding keeps running and pushes the value to
                // its source.
                SetValue(DbuAdjustmentProperty, value);
            }
        }

        /// <summary>
        /// Gets/Sets the label that identifies this instance.
        /// </summary>
        public string Label
        {
            get
            {
                // Defaults to string.Empty rather than null, but a binding or caller can still
                // store null here.
                return (string)GetValue(LabelProperty);
            }

            set
            {
                SetValue(LabelProperty, value);
            }
        }

        /// <summary>
        /// Gets/Sets the MajorTicks in this control.
        /// </summary>
        public double MajorTicksPass
        {
            get
            {
                // Defaults to 10.0, ten times the default TickFrequency of 1.0. No validation
                // callback is registered, so zero or negative values are stored as given.
                return (double)GetValue(MajorTicksPassProperty);
            }

            set
            {
                SetValue(MajorTicksPassProperty, value);
            }
        }

        /// <summary>
        /// Gets/Sets the mathematical formula that will be used to convert impedance values in
        /// amplifier attenuation values.
        /// </summary>
        public IMathematicalFormula MathematicalFormula
        {
            get
            {
                // Null by default, so every reader must cope with no formula being set. Only the
                // interface type is enforced; any IMathematicalFormula implementation can be
                // assigned.
                return (IMathematicalFormula)GetValue(MathematicalFormulaProperty);
            }

            set
            {
                SetValue(MathematicalFormulaProperty, value);
            }
        }

        /// <summary>
        /// Gets/Sets the format of <see cref="SecondaryValue"/> property to be shown.
        /// </summary>
        public string NumericSecondaryValueFormat
        {
            get
            {
                // Defaults to "{0}", a composite format whose single placeholder shows the value
                // as is. A replacement needs a {0} item for the value to appear; for example,
                // "{0:F1}" renders 2.36 as 2.4.
                return (string)GetValue(NumericSecondaryValueFormatProperty);
            }

            set
            {
                SetValue(NumericSecondaryValueFormatProperty, value);
            }
        }

        /// <summary>
        /// Gets/Sets the label for <see cref="SecondaryValue"/> property to be shown.
        /// </summary>
        public string NumericSecondaryValueLabel
        {
            get
            {
                // Defaults to string.Empty.
                return (string)GetValue(NumericSecondaryValueLabelProperty);
            }

            set
            {
                SetValue(NumericSecondaryValueLabelProperty, value);
            }
        }

        /// <summary>
        /// Gets/Sets the format of <see cref="Value"/> property to be shown.
        /// </summary>
        public string NumericValueFormat
        {
            get
            {
                // Same default and rule as NumericSecondaryValueFormat: "{0}" shows the value with
                // no extra formatting.
                return (string)GetValue(NumericValueFormatProperty);
            }

            set
            {
                SetValue(NumericValueFormatProperty, value);
            }
        }

        /// <summary>
        /// Gets/Sets the label for <see cref="Value"/> property to be shown.
        /// </summary>
        public string NumericValueLabel
        {
            get
            {
                // Defaults to string.Empty.
                return (string)GetValue(NumericValueLabelProperty);
            }

            set
            {
                SetValue(NumericValueLabelProperty, value);
            }
        }

        /// <summary>
        /// Gets/Sets the value to override <see cref="DalroVio.Windows.Controls.NumericController.Minimum"/> when <see cref="UseOverriddenMinimum"/>
        /// property is true.
        /// </summary>
        public double OverrideMinimum
        {
            get
            {
                // Defaults to 0.0. No coercion or validation is registered, so any double,
                // including NaN, is stored as given.
                return (double)GetValue(OverrideMinimumProperty);
            }

            set
            {
                SetValue(OverrideMinimumProperty, value);
            }
        }

        /// <summary>
        /// Gets/Sets the Secondary Value of this Processing Block.
        /// </summary>
        public double SecondaryValue
        {
            get
            {
                // Defaults to 0.0.
                return (double)GetValue(SecondaryValueProperty);
            }

            set
            {
                SetValue(SecondaryValueProperty, value);
            }
        }

        /// <summary>
        /// Gets/Sets whether to show the frequency shaping controls in the UI or not.
        /// </summary>
        public bool ShowFreqShapingControls
        {
            get
            {
                // Defaults to false, like every Show flag in this class, so each one must be set
                // true explicitly.
                return (bool)GetValue(ShowFreqShapingControlsProperty);
            }

            set
            {
                SetValue(ShowFreqShapingControlsProperty, value);
            }
        }

        /// <summary>
        /// Gets/Sets whether this instance will use <see cref="Label"/> property to be shown.
        /// </summary>
        public bool ShowLabel
        {
            get
            {
                return (bool)GetValue(ShowLabelProperty);
            }

            set
            {
                SetValue(ShowLabelProperty, value);
            }
        }

        /// <summary>
        /// Gets/Sets whether this instance will use <see cref="Value"/> and <see cref="SecondaryValue"/>
        /// property to be shown as numbers.
        /// </summary>
        public bool ShowNumericValues
        {
            get
            {
                // Defaults to false. ShowSecondaryValue and ShowSecondaryValueLabel are separate
                // properties and are not derived from this one.
                return (bool)GetValue(ShowNumericValuesProperty);
            }

            set
            {
                SetValue(ShowNumericValuesProperty, value);
            }
        }

        /// <summary>
        /// Gets/Sets whether this instance will use <see cref="SecondaryValue"/> property to be shown at runtime.
        /// </summary>
        public bool ShowSecondaryValue
        {
            get
            {
                // Defaults to false.
                return (bool)GetValue(ShowSecondaryValueProperty);
            }

            set
            {
                SetValue(ShowSecondaryValueProperty, value);
            }
        }

        /// <summary>
        /// Gets/Sets whether this instance will use <see cref="SecondaryValue"/> property to be shown as label.
        /// </summary>
        public bool ShowSecondaryValueLabel
        {
            get
            {
                // Defaults to false.
                return (bool)GetValue(ShowSecondaryValueLabelProperty);
            }

            set
            {
                SetValue(ShowSecondaryValueLabelProperty, value);
            }
        }

        /// <summary>
        /// Gets/Sets whether to show the soft knee controls in the UI or not.
        /// </summary>
        public bool ShowSoftKneeControls
        {
            get
            {
                // Defaults to false.
                return (bool)GetValue(ShowSoftKneeControlsProperty);
            }

            set
            {
                SetValue(ShowSoftKneeControlsProperty, value);
            }
        }

        /// <summary>
        /// Gets/Sets whether this instance will set the measurement unit of the Threshold as dBu.
        /// </summary>
        public bool ShowThresholdInDbu
        {
            get
            {
                // Defaults to false. Changing it neither touches DbuAdjustment nor converts any
                // value; the two properties are independent.
                return (bool)GetValue(ShowThresholdInDbuProperty);
            }

            set
            {
                SetValue(ShowThresholdInDbuProperty, value);
            }
        }
        /// <summary>
        /// Gets/Sets the tick frequency.
        /// </summary>
        public double TickFrequency
        {
            get
            {
                // Defaults to 1.0. No validation is registered, so zero or a negative value is
                // accepted here.
                return (double)GetValue(TickFrequencyProperty);
            }

            set
            {
                SetValue(TickFrequencyProperty, value);
            }
        }

        /// <summary>
        /// Gets/Sets the Minor Ticks of this control.
        /// </summary>
        public DoubleCollection Ticks
        {
            get
            {
                // Defaults to an empty DoubleCollection, created once when the property is
                // registered.
                return (DoubleCollection)GetValue(TicksProperty);
            }

            set
            {
                SetValue(TicksProperty, value);
            }
        }

        /// <summary>
        /// Gets/Sets whether <see cref="OverrideMinimum"/> must be used instead of
        /// <see cref="DalroVio.Windows.Controls.NumericController.Minimum"/> when <see cref="UseOverriddenMinimum"/>
        /// property is true.
        /// </summary>
        public bool UseOverriddenMinimum
        {
            get
            {
                // Defaults to false. The two properties are independent here: setting
                // OverrideMinimum does not set this flag.
                return (bool)GetValue(UseOverriddenMinimumProperty);
            }

            set
            {
                SetValue(UseOverriddenMinimumProperty, value);
            }
        }

        #endregion
    }
}
