/*
 * Code-behind for an output-channel settings view that keeps four chart point generators in step
 * with a KChannel bound as DataContext. Read-only dependency properties expose the generators and
 * the output scale limits to XAML, and only this class or its subclasses can set them. When the
 * channel's MaxOutputVoltage or ClipLimiterEnable reports a change to its EditableState, the
 * matching handler moves to the UI thread and rewrites the generators' threshold, intercepts or
 * scaling flag. Before either handler runs, the generators must already hold the concrete
 * generator types, and DataContext must be a KChannel at that moment.
 */
using System;
using System.ComponentModel;
using DalroVio.Audio.Models;
using System.Windows;
using System.Windows.Threading;
using DalroVio.Graphics.PointGenerators;
using DalroVio.Graphics;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.KSeries
{
    /// <summary>
    /// Interaction logic for OutputChannelSettingsControl.xaml
    /// </summary>
    public partial class OutputChannelSettingsControl
    {
        #region constants

        private const double MIN_INPUT = 0;
        /// <summary>
        /// Two full turns in radians, 4π ≈ 12.566.
        /// </summary>
        private const double MAX_INPUT = 2 * 2 * Math.PI;
        private const double PASS = 0.12566370614359174;
        private const double OFFSET = 20;
                
        #endregion
        
        #region static members

        /// <summary>
        /// The keys stay private so the public properties below are read-only from outside; the
        /// defaults give an output scale of -100 to 100 until the protected setters change it.
        /// </summary>
        private static readonly DependencyPropertyKey MinScaleOutputPropertyKey = DependencyProperty.RegisterReadOnly("MinScaleOutput", typeof(double), typeof(OutputChannelSettingsControl), new FrameworkPropertyMetadata(-100.0));
        private static readonly DependencyPropertyKey MaxScaleOutputPropertyKey = DependencyProperty.RegisterReadOnly("MaxScaleOutput", typeof(double), typeof(OutputChannelSettingsControl), new FrameworkPropertyMetadata(100.0));

        /// <summary>
        /// All four generators default to null and stay null until something assigns them through
        /// the protected setters.
        /// </summary>
        private static readonly DependencyPropertyKey HighThresholdGeneratorPropertyKey = DependencyProperty.RegisterReadOnly("HighThresholdGenerator", typeof(BasePointGenerator), typeof(OutputChannelSettingsControl), new FrameworkPropertyMetadata(null));
        private static readonly DependencyPropertyKey LowThresholdGeneratorPropertyKey = DependencyProperty.RegisterReadOnly("LowThresholdGenerator", typeof(BasePointGenerator), typeof(OutputChannelSettingsControl), new FrameworkPropertyMetadata(null));
        private static readonly DependencyPropertyKey ClippedFunctionGeneratorPropertyKey = DependencyProperty.RegisterReadOnly("ClippedFunctionGenerator", typeof(BasePointGenerator), typeof(OutputChannelSettingsControl), new FrameworkPropertyMetadata(null));
        private static readonly DependencyPropertyKey ReferenceFunctionGeneratorPropertyKey = DependencyProperty.RegisterReadOnly("ReferenceFunctionGenerator", typeof(BasePointGenerator), typeof(OutputChannelSettingsControl), new FrameworkPropertyMetadata(null));
                                        
        #endregion
        
        #region dependency properties

        /// <summary>
        /// These public identifiers are what bindings and GetValue use; calling SetValue on a
        /// read-only identifier throws, so writes must go through the private keys.
        /// </summary>
        public static readonly DependencyProperty MinScaleOutputProperty = MinScaleOutputPropertyKey.DependencyProperty;
        public static readonly DependencyProperty MaxScaleOutputProperty = MaxScaleOutputPropertyKey.DependencyProperty;

        public static readonly DependencyProperty HighThresholdGeneratorProperty = HighThresholdGeneratorPropertyKey.DependencyProperty;
        public static readonly DependencyProperty LowThresholdGeneratorProperty = LowThresholdGeneratorPropertyKey.DependencyProperty;
        public static readonly DependencyProperty ClippedFunctionGeneratorProperty = ClippedFunctionGeneratorPropertyKey.DependencyProperty;
        public static readonly DependencyProperty ReferenceFunctionGeneratorProperty = ReferenceFunctionGeneratorPropertyKey.DependencyProperty;        
        
        #endregion
        
        #region properties
        public BasePointGenerator ClippedFunctionGenerator
        {
            get { return (BasePointGenerator)GetValue(ClippedFunctionGeneratorProperty); }
            protected set { SetValue(ClippedFunctionGeneratorPropertyKey, value); }
        }
        public BasePointGenerator ReferenceFunctionGenerator
        {
            get { return (BasePointGenerator)GetValue(ReferenceFunctionGeneratorProperty); }
            protected set { SetValue(ReferenceFunctionGeneratorPropertyKey, value); }
        }

        public BasePointGenerator HighThresholdGenerator
        {
            get { return (BasePointGenerator)GetValue(HighThresholdGeneratorProperty); }
            protected set { SetValue(HighThresholdGeneratorPropertyKey, value); }
        }
        public BasePointGenerator LowThresholdGenerator
        {
            get { return (BasePointGenerator)GetValue(LowThresholdGeneratorProperty); }
            protected set { SetValue(LowThresholdGeneratorPropertyKey, value); }
        }
        public double MinScaleOutput
        {
            get { return (double)GetValue(MinScaleOutputProperty); }
            protected set { SetValue(MinScaleOutputPropertyKey, value); }
        }
        public double MaxScaleOutput
        {
            get { return (double)GetValue(MaxScaleOutputProperty); }
            protected set { SetValue(MaxScaleOutputPropertyKey, value); }
        }
        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputChannelSettingsControl"/> class.
        /// </summary>
        public OutputChannelSettingsControl()
        {            
            InitializeComponent();

            // This subscription comes after InitializeComponent, so the handler runs only once the
            // XAML-defined elements exist.
            this.DataContextChanged += OnDataContextChanged;
        }

        /// <summary>
        /// Only EditableState changes are handled, and other property names are ignored.
        /// Dispatcher.Invoke blocks the raising thread until the update has run on the UI thread at
        /// Background priority. DataContext is read when the update runs, not when the event fired,
        /// so a DataContext that is no longer a KChannel by then throws InvalidCastException.
        /// </summary>
        private void OnClipLimiterEnablePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("EditableState"))
            {
                if (this.Dispatcher.Thread != System.Threading.Thread.CurrentThread)
                {
                    this.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() => 
                    {
                        UpdateClipLimiterEnabling((KChannel)this.DataContext); 
                    }));
                }
                else
                {
                    UpdateClipLimiterEnabling((KChannel)this.DataContext); 
                }
            }
        }
        /// <summary>
        /// This handler filters and hands off to the UI thread the same way as the clip-limiter
        /// handler, but it refreshes the clipping level and both threshold lines.
        /// </summary>
        private void OnMaxOutputVoltagePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("EditableState"))
            {
                if (this.Dispatcher.Thread != System.Threading.Thread.CurrentThread)
                {
                    this.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() => 
                    {
                        UpdateThreshold((KChannel)this.DataContext);
                    }));   
                }
                else
                {
                    UpdateThreshold((KChannel)this.DataContext);
                }
            }
        }

        /// <summary>
        /// One voltage is copied into three generators. For an EditableState of 50, the clipped
        /// function's Threshold becomes 50, the high line's Intercept 50 and the low line's
        /// Intercept -50, which gives a band symmetric about zero. Each cast throws if a generator
        /// is of another type, and a null generator throws on assignment.
        /// </summary>
        private void UpdateThreshold(KChannel channel)
        {
            var value = channel.MaxOutputVoltage.EditableState;
            ((ClippedFunctionPointGenerator)this.ClippedFunctionGenerator).Threshold = value;
            ((LinearPointGenerator)this.HighThresholdGenerator).Intercept = value;
            ((LinearPointGenerator)this.LowThresholdGenerator).Intercept = -value;            
        }
        /// <summary>
        /// The channel's ClipLimiterEnable EditableState is copied into the clipped generator's
        /// ScaleToThreshold, with the same cast rules as UpdateThreshold.
        /// </summary>
        private void UpdateClipLimiterEnabling(KChannel channel)
        {
            ((ClippedFunctionPointGenerator)this.ClippedFunctionGenerator).ScaleToThreshold = channel.ClipLimiterEnable.EditableState;
        }
        #endregion
    }
}
