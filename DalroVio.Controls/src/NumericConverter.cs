using System;
using System.Windows;
using System.Windows.Data;
using DalroVio.Windows;
using DalroVio.Windows.Extensions;
using System.Windows.Controls.Primitives;

namespace DalroVio.Controls
{
    /// <summary>
    /// Represents a numeric text box that can manipulate converted values.
    /// </summary>
    public class NumericConverter : NumericEditor
    {
        #region Private Class Methods
        /// <summary>
        /// Rebuilds the three conversion bindings before notifying derived classes, so an override
        /// already sees converted values produced with the new converter.
        /// </summary>
        private static void OnConverterPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            NumericConverter numericConverter = ((NumericConverter)obj);
            numericConverter.UpdateConversionBindings();
            numericConverter.OnConverterChanged(e.OldValue as IValueConverter, e.NewValue as IValueConverter);
        }
        /// <summary>
        /// The parameter is baked into each binding when it is created, so changing it requires
        /// rebuilding the bindings just as changing the converter does.
        /// </summary>
        private static void OnConverterParameterPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            NumericConverter numericConverter = ((NumericConverter)obj);
            numericConverter.UpdateConversionBindings();
            numericConverter.OnConverterParameterChanged(e.OldValue, e.NewValue);
        }

        private static void OnConvertedValuePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((NumericConverter)obj).OnConvertedValueChanged((double)e.OldValue, (double)e.NewValue);
        }
        private static void OnConvertedMaximumPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((NumericConverter)obj).OnConvertedMaximumChanged((double)e.OldValue, (double)e.NewValue);
        }
        private static void OnConvertedMinimumPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((NumericConverter)obj).OnConvertedMinimumChanged((double)e.OldValue, (double)e.NewValue);
        }
        private static void OnConvertedSmallChangePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((NumericConverter)obj).OnConvertedSmallChangeChanged((double)e.OldValue, (double)e.NewValue);
        }
        private static void OnConvertedLargeChangePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((NumericConverter)obj).OnConvertedLargeChangeChanged((double)e.OldValue, (double)e.NewValue);
        }
        #endregion

        #region Public Dependency Properties

        /// <summary>Converter to apply to views bound to the control. (bound, dependency property)</summary>
        public static readonly DependencyProperty ConverterProperty =
            DependencyProperty.Register("Converter", typeof(IValueConverter), typeof(NumericConverter),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.AffectsRender, 
                    new PropertyChangedCallback(OnConverterPropertyChanged)));
        /// <summary>Converter to apply to views bound to the control. (dependency property)</summary>
        public IValueConverter Converter
        {
            // Null is allowed and is the default; the bindings are still made and then pass values
            // through unconverted.
            get { return (IValueConverter)GetValue(NumericConverter.ConverterProperty); }
            set { SetValue(NumericConverter.ConverterProperty, value); }
        }


        /// <summary>Converter Parameter to apply to views bound to the control. (bound, dependency property)</summary>
        public static readonly DependencyProperty ConverterParameterProperty =
            DependencyProperty.Register("ConverterParameter", typeof(object), typeof(NumericConverter),
                new FrameworkPropertyMetadata(null, 
                    FrameworkPropertyMetadataOptions.AffectsRender, 
                    new PropertyChangedCallback(OnConverterParameterPropertyChanged)));
        /// <summary>Converter Parameter to apply to views bound to the control. (dependency property)</summary>
        public object ConverterParameter
        {
            get { return GetValue(NumericConverter.ConverterParameterProperty); }
            set { SetValue(NumericConverter.ConverterParameterProperty, value); }
        }


        /// <summary>Converted control value (dependency property)</summary>
        public static readonly DependencyProperty ConvertedValueProperty =
            DependencyProperty.Register("ConvertedValue", typeof(double), typeof(NumericConverter), 
                new FrameworkPropertyMetadata((double)RangeBase.ValueProperty.DefaultMetadata.DefaultValue,
                    FrameworkPropertyMetadataOptions.AffectsRender,
                    new PropertyChangedCallback(OnConvertedValuePropertyChanged)));
        /// <summary>Converted control value. (dependency property)</summary>
        public double ConvertedValue
        {
            get { return (double)GetValue(NumericConverter.ConvertedValueProperty); }
            set { SetValue(NumericConverter.ConvertedValueProperty, value); }
        }


        /// <summary>Format to display the converted value with</summary>
        public static readonly DependencyProperty ConvertedFormatProperty =
            DependencyProperty.Register("ConvertedFormat",
                typeof(String), typeof(NumericConverter), new FrameworkPropertyMetadata("{0}",
                    FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>Format to display the converted value with (dependency property)</summary>
        public String ConvertedFormat
        {
            get { return (String)GetValue(NumericConverter.ConvertedFormatProperty); }
            set { SetValue(NumericConverter.ConvertedFormatProperty, value); }
        }

        /// <summary>Format provider to display the converted value with</summary>
        public static readonly DependencyProperty ConvertedFormatProviderProperty =
            DependencyProperty.Register("ConvertedFormatProvider",
                typeof(IFormatProvider), typeof(NumericConverter), new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>Format provider to display the converted value with (dependency property)</summary>
        public IFormatProvider ConvertedFormatProvider
        {
            get { return (IFormatProvider)GetValue(NumericConverter.ConvertedFormatProviderProperty); }
            set { SetValue(NumericConverter.ConvertedFormatProviderProperty, value); }
        }


        /// <summary>Converted maximum control value (dependency property)</summary>
        public static readonly DependencyProperty ConvertedMaximumProperty =
            DependencyProperty.Register("ConvertedMaximum", typeof(double), typeof(NumericConverter), 
                new FrameworkPropertyMetadata((double)RangeBase.MaximumProperty.DefaultMetadata.DefaultValue, 
                    FrameworkPropertyMetadataOptions.AffectsRender,
                    new PropertyChangedCallback(OnConvertedMaximumPropertyChanged)));
        /// <summary>Converted maximum control value. (dependency property)</summary>
        public double ConvertedMaximum
        {
            get { return (double)GetValue(NumericConverter.ConvertedMaximumProperty); }
            set { SetValue(NumericConverter.ConvertedMaximumProperty, value); }
        }


        /// <summary>Converted minimum control value (dependency property)</summary>
        public static readonly DependencyProperty ConvertedMinimumProperty =
            DependencyProperty.Register("ConvertedMinimum", typeof(double), typeof(NumericConverter),
                new FrameworkPropertyMetadata((double)RangeBase.MinimumProperty.DefaultMetadata.DefaultValue,
                    FrameworkPropertyMetadataOptions.AffectsRender,
                    new PropertyChangedCallback(OnConvertedMinimumPropertyChanged)));
        /// <summary>Converted minimum control value. (dependency property)</summary>
        public double ConvertedMinimum
        {
            get { return (double)GetValue(NumericConverter.ConvertedMinimumProperty); }
            set { SetValue(NumericConverter.ConvertedMinimumProperty, value); }
        }


        /// <summary>Converted small control change (dependency property)</summary>
        public static readonly DependencyProperty ConvertedSmallChangeProperty =
            DependencyProperty.Register("ConvertedSmallChange", typeof(double), typeof(NumericConverter),
                new FrameworkPropertyMetadata((double)RangeBase.SmallChangeProperty.DefaultMetadata.DefaultValue,
                    FrameworkPropertyMetadataOptions.AffectsRender,
                    new PropertyChangedCallback(OnConvertedSmallChangePropertyChanged)));
        /// <summary>Converted small control change. (dependency property)</summary>
        public double ConvertedSmallChange
        {
            get { return (double)GetValue(NumericConverter.ConvertedSmallChangeProperty); }
            set { SetValue(NumericConverter.ConvertedSmallChangeProperty, value); }
        }


        /// <summary>Converted large control change (dependency property)</summary>
        public static readonly DependencyProperty ConvertedLargeChangeProperty =
            DependencyProperty.Register("ConvertedLargeChange", typeof(double), typeof(NumericConverter),
                new FrameworkPropertyMetadata((double)RangeBase.LargeChangeProperty.DefaultMetadata.DefaultValue,
                    FrameworkPropertyMetadataOptions.AffectsRender,
                    new PropertyChangedCallback(OnConvertedLargeChangePropertyChanged)));
        /// <summary>Converted large control change. (dependency property)</summary>
        public double ConvertedLargeChange
        {
            get { return (Double)GetValue(NumericConverter.ConvertedLargeChangeProperty); }
            set { SetValue(NumericConverter.ConvertedLargeChangeProperty, value); }
        }
        #endregion

        #region Constructors
        /// <summary>NumericConverter Constructor</summary>
        public NumericConverter()
        {
            // Runs in the constructor so the converted properties track the editor from the start,
            // even when Converter and ConverterParameter are never set and their change callbacks
            // never fire.
            UpdateConversionBindings();
        }

        /// <summary>Carries out static initialization of the type.</summary>
        static NumericConverter()
        {
            // This property will share common metadata with all other instances of this class.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NumericConverter),
                new FrameworkPropertyMetadata(typeof(NumericConverter)));
        }
        #endregion

        #region Protected Class Methods

        /// <summary>Updates the conversion bindings based on the converter and converter paramter.</summary>
        protected void UpdateConversionBindings()
        {
            // TwoWay lets editing a converted property push its value back through the converter
            // into the editor's own property. The converter must therefore handle both directions,
            // and each call replaces any binding made before.
            this.SetBinding(ConvertedValueProperty, this, new PropertyPath("Value"), Converter, ConverterParameter, BindingMode.TwoWay);
            this.SetBinding(ConvertedMaximumProperty, this, new PropertyPath("Maximum"), Converter, ConverterParameter, BindingMode.TwoWay);
            // Minimum is bound after Maximum, so while the bindings are rebuilt the converted
            // minimum can briefly be checked against a stale maximum.
            this.SetBinding(ConvertedMinimumProperty, this, new PropertyPath("Minimum"), Converter, ConverterParameter, BindingMode.TwoWay);
        }
        /// <summary>This method is intended to provide an override point for derived classes when a value is
        /// changed.  The base method is empty, so calling it in a derived class is not required, but recommended.</summary>
        protected virtual void OnConverterChanged(IValueConverter oldValue, IValueConverter newValue)
        {
        }
        /// <summary>This method is intended to provide an override point for derived classes when a value is
        /// changed.  The base method is empty, so calling it in a derived class is not required, but recommended.</summary>
        protected virtual void OnConverterParameterChanged(object oldValue, object newValue)
        {
        }

        /// <summary>This method is intended to provide an override point for derived classes when a value is
        /// changed.  The base method is empty, so calling it in a derived class is not required, but recommended.</summary>
        protected virtual void OnConvertedValueChanged(double oldValue, double newValue)
        {
        }
        /// <summary>This method is intended to provide an override point for derived classes when a value is
        /// changed.  The base method is empty, so calling it in a derived class is not required, but recommended.</summary>
        protected virtual void OnConvertedMaximumChanged(double oldValue, double newValue)
        {
        }
        /// <summary>This method is intended to provide an override point for derived classes when a value is
        /// changed.  The base method is empty, so calling it in a derived class is not required, but recommended.</summary>
        protected virtual void OnConvertedMinimumChanged(double oldValue, double newValue)
        {
        }
        /// <summary>This method is intended to provide an override point for derived classes when a value is
        /// changed.  The base method is empty, so calling it in a derived class is not required, but recommended.</summary>
        protected virtual void OnConvertedSmallChangeChanged(double oldValue, double newValue)
        {
        }
        /// <summary>This method is intended to provide an override point for derived classes when a value is
        /// changed.  The base method is empty, so calling it in a derived class is not required, but recommended.</summary>
        protected virtual void OnConvertedLargeChangeChanged(double oldValue, double newValue)
        {
        }
        #endregion
    }
}
