/*
 * Plots how a K-series channel's output is clipped. The four point generators and the vertical
 * scale are exposed as read-only dependency properties for the XAML to bind. When DataContext
 * becomes a KChannel, OnDataContextChanged builds the generators and sizes the scale from the
 * amplifier model's MaxOutputVoltage state details, then subscribes to the channel's
 * MaxOutputVoltage and ClipLimiterEnable components. Later EditableState changes on those
 * components are marshalled to the UI thread and set properties on the existing generators rather
 * than replacing them. Clearing DataContext drops the generators and restores the default scale of
 * -100 to +100.
 */
using DalroVio.Audio.Components.Details;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Graphics.PointGenerators;
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using Component = DalroVio.Entities.Components.Base.Component<double>;
using System.Threading;
using DalroVio.Controls.Charting;

namespace DalroVio.Audio.Models.KSeries
{
    /// <summary>
    /// Interaction logic for OutputChannelSettingsControl.xaml
    /// </summary>
    public partial class OutputChannelSettingsControl : UserControl
    {
        /// <summary>
        /// Only code holding this private key can set the value, so bindings can read
        /// MinScaleOutput but never write it. The default of -100 matches the value restored when
        /// DataContext is cleared.
        /// </summary>
        private static readonly DependencyPropertyKey MinScaleOutputPropertyKey = DependencyProperty.RegisterReadOnly("MinScaleOutput",
                                                                                                                      typeof(double),
                                                                                                                      typeof(OutputChannelSettingsControl),
                                                                                                                      new FrameworkPropertyMetadata(-100.0D));

        /// <summary>
        /// The default of +100 mirrors MinScaleOutput's default, so a control with no channel shows
        /// a scale that is symmetric about zero.
        /// </summary>
        private static readonly DependencyPropertyKey MaxScaleOutputPropertyKey = DependencyProperty.RegisterReadOnly("MaxScaleOutput",
                                                                                                                      typeof(double),
                                                                                                                      typeof(OutputChannelSettingsControl),
                                                                                                                      new FrameworkPropertyMetadata(100.0D));

        /// <summary>
        /// The four generator properties stay null until a KChannel arrives as DataContext, so
        /// bound charts have nothing to plot before then.
        /// </summary>
        private static readonly DependencyPropertyKey HighThresholdGeneratorPropertyKey = DependencyProperty.RegisterReadOnly("HighThresholdGenerator",
                                                                                                                              typeof(BasePointGenerator),
                                                                                                                              typeof(OutputChannelSettingsControl),
                                                                                                                              new FrameworkPropertyMetadata(default(BasePointGenerator)));

        private static readonly DependencyPropertyKey LowThresholdGeneratorPropertyKey = DependencyProperty.RegisterReadOnly("LowThresholdGenerator",
                                                                                                                             typeof(BasePointGenerator),
                                                                                                                             typeof(OutputChannelSettingsControl),
                                                                                                                             new FrameworkPropertyMetadata(default(BasePointGenerator)));

        private static readonly DependencyPropertyKey ClippedFunctionGeneratorPropertyKey = DependencyProperty.RegisterReadOnly("ClippedFunctionGenerator",
                                                                                                                                typeof(BasePointGenerator),
                                                                                                                                typeof(OutputChannelSettingsControl),
                                                                                                                                new FrameworkPropertyMetadata(default(BasePointGenerator)));

        private static readonly DependencyPropertyKey ReferenceFunctionGeneratorPropertyKey = DependencyProperty.RegisterReadOnly("ReferenceFunctionGenerator",
                                                                                                                                   typeof(BasePointGenerator),
                                                                                                                                   typeof(OutputChannelSettingsControl),
                                                                                                                                   new FrameworkPropertyMetadata(default(BasePointGenerator)));


        /// <summary>
        /// These public identifiers come from the private keys. Callers use them to read or bind,
        /// while every write goes through a key in the protected setters.
        /// </summary>
        public static readonly DependencyProperty MinScaleOutputProperty = MinScaleOutputPropertyKey.DependencyProperty;
        public static readonly DependencyProperty MaxScaleOutputProperty = MaxScaleOutputPropertyKey.DependencyProperty;
        public static readonly DependencyProperty HighThresholdGeneratorProperty = HighThresholdGeneratorPropertyKey.DependencyProperty;
        public static readonly DependencyProperty LowThresholdGeneratorProperty = LowThresholdGeneratorPropertyKey.DependencyProperty;
        public static readonly DependencyProperty ClippedFunctionGeneratorProperty = ClippedFunctionGeneratorPropertyKey.DependencyProperty;
        public static readonly DependencyProperty ReferenceFunctionGeneratorProperty = ReferenceFunctionGeneratorPropertyKey.DependencyProperty;

        /// <summary>
        /// All four generators receive this same MIN_INPUT, MAX_INPUT and PASS, so their curves
        /// share one input range and line up on one chart.
        /// </summary>
        private const double MIN_INPUT = 0.0D;
        private const double MAX_INPUT = 12.566370614359172D;
        private const double PASS = 0.12566370614359174D;
        /// <summary>
        /// OFFSET is added to the model's Maximum both for the curve parameter and for the scale
        /// bounds, so the scale reaches 20 beyond that Maximum on each side.
        /// </summary>
        private const double OFFSET = 20.0D;

        /// <summary>
        /// The setter is protected, so only this class or a subclass replaces the generator.
        /// UpdateThreshold and UpdateClipLimiterEnabling cast it to ClippedFunctionPointGenerator,
        /// so any replacement must keep that type while a channel is bound.
        /// </summary>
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

        /// <summary>
        /// This is the line at +MaxOutputVoltage. UpdateThreshold casts it to LinearPointGenerator
        /// and sets its Intercept, so it must keep that type.
        /// </summary>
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

        /// <summary>
        /// Both scale bounds are set together in OnDataContextChanged and always mirror each other
        /// around zero.
        /// </summary>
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

        /// <summary>
        /// Because the handler is attached here, every DataContext assignment rebuilds the
        /// generators, including the first one that comes from a parent binding.
        /// </summary>
        public OutputChannelSettingsControl()
        {
            InitializeComponent();
            DataContextChanged += OnDataContextChanged;
        }

        /// <summary>
        /// The handler leaves the previous channel's events before joining the new one's, so a
        /// rebound control never keeps reacting to a channel it no longer shows.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            KChannel channel = e.OldValue as KChannel;

            if (null != channel)
            {
                channel.MaxOutputVoltage.PropertyChanged -= OnMaxOutputVoltagePropertyChanged;
                channel.ClipLimiterEnable.PropertyChanged -= OnClipLimiterEnablePropertyChanged;
            }

            channel = e.NewValue as KChannel;

            if (null != channel)
            {
                // The Maximum of these state details sizes both curves and the scale. The
                // channel's current setting does not, so curves and scale stay fixed while the
                // user edits the voltage.
                NumericalChangeableStateDetails maxOutputVoltageStateDetails = ((IComponentAwareEntityModel)channel.Module.Amplifier.Model).GetStateDetails<NumericalChangeableStateDetails>(Audio.Models.Components.Descriptors.MaxOutputVoltageStateDescriptor.Instance);

                // The reference curve is built once per channel from the model Maximum plus
                // OFFSET. Neither change handler touches it afterwards.
                ReferenceFunctionGenerator = new CosinusoidalPointGenerator(MIN_INPUT,
                                                                            MAX_INPUT,
                                                                            PASS,
                                                                            maxOutputVoltageStateDetails.Maximum + OFFSET,
                                                                            1.0D,
                                                                            0.0D,
                                                                            0.0D);

                // The clipped curve takes the same size plus the channel's current
                // MaxOutputVoltage and ClipLimiterEnable values. The change handlers later set its
                // Threshold and ScaleToThreshold from the same components instead of rebuilding
                // it.
                ClippedFunctionGenerator = new ClippedFunctionPointGenerator(MIN_INPUT,
                                                                             MAX_INPUT,
                                                                             PASS,
                                                                             maxOutputVoltageStateDetails.Maximum + OFFSET,
                                                                             channel.MaxOutputVoltage.EditableState,
                                                                             channel.ClipLimiterEnable.EditableState);

                

                // The threshold lines are built from plus and minus the current MaxOutputVoltage.
                // For a setting of 50, they get 50 and -50.
                HighThresholdGenerator = new LinearPointGenerator(MIN_INPUT,
                                                                  MAX_INPUT,
                                                                  PASS,
                                                                  0.0D,
                                                                  channel.MaxOutputVoltage.EditableState);

                LowThresholdGenerator = new LinearPointGenerator(MIN_INPUT,
                                                                 MAX_INPUT,
                                                                 PASS,
                                                                 0.0D,
                                                                 -channel.MaxOutputVoltage.EditableState);

                // For a model Maximum of 80 with OFFSET 20, the scale runs from -100 to +100.
                MinScaleOutput = -(maxOutputVoltageStateDetails.Maximum + OFFSET);
                MaxScaleOutput = +(maxOutputVoltageStateDetails.Maximum + OFFSET);
                
                // The handlers subscribe only after the generators are assigned, so a change event
                // raised from here on finds them in place.
                channel.MaxOutputVoltage.PropertyChanged += OnMaxOutputVoltagePropertyChanged;
                channel.ClipLimiterEnable.PropertyChanged += OnClipLimiterEnablePropertyChanged;
            }
            else
            {
                // With no KChannel, the generators are dropped and the scale returns to the
                // metadata defaults of -100 to +100.
                ClippedFunctionGenerator = null;
                ReferenceFunctionGenerator = null;
                HighThresholdGenerator = null;
                LowThresholdGenerator = null;
                MinScaleOutput = -100.0;
                MaxScaleOutput = +100.0;
            }
        }

        /// <summary>
        /// Only EditableState notifications matter here; notifications for any other property of
        /// the component are ignored.
        /// </summary>
        private void OnClipLimiterEnablePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("EditableState"))
            {
                // Events may be raised on a non-UI thread, but DataContext and the generator
                // properties belong to this control's dispatcher. Dispatcher.Invoke runs the
                // update there at Background priority and blocks the raising thread until it
                // finishes.
                if (Dispatcher.Thread != Thread.CurrentThread)
                {
                    // DataContext is read when the delegate runs, not when the event fired. It may
                    // have been cleared by then, in which case there is nothing to update.
                    Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => { KChannel current = DataContext as KChannel; if (null != current) { UpdateClipLimiterEnabling(current); } }));
                }
                else
                {
                    // The event arrived on the UI thread, so the update runs at once with the
                    // current DataContext.
                    UpdateClipLimiterEnabling((KChannel)DataContext);
                }
            }
        }

        /// <summary>
        /// This handler works like OnClipLimiterEnablePropertyChanged, but it updates the threshold
        /// values instead of the clip-limiter flag.
        /// </summary>
        private void OnMaxOutputVoltagePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("EditableState"))
            {
                if (Dispatcher.Thread != Thread.CurrentThread)
                {
                    Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => { KChannel current = DataContext as KChannel; if (null != current) { UpdateThreshold(current); } }));
                }
                else
                {
                    UpdateThreshold((KChannel)DataContext);
                }
            }
        }

        /// <summary>
        /// The new MaxOutputVoltage goes into the clipped curve and both threshold lines together,
        /// keeping them in step. A setting of 30 gives Threshold 30 and intercepts of 30 and -30.
        /// The reference curve and the scale are left unchanged.
        /// </summary>
        private void UpdateThreshold(KChannel channel)
        {
            double threshold = channel.MaxOutputVoltage.EditableState;
            ((ClippedFunctionPointGenerator)ClippedFunctionGenerator).Threshold = threshold;

            ((LinearPointGenerator)HighThresholdGenerator).Intercept = threshold;
            ((LinearPointGenerator)LowThresholdGenerator).Intercept = -threshold;
        }

        /// <summary>
        /// Only the clipped curve depends on ClipLimiterEnable; the threshold lines are not
        /// touched.
        /// </summary>
        private void UpdateClipLimiterEnabling(KChannel channel)
        {
            ((ClippedFunctionPointGenerator)ClippedFunctionGenerator).ScaleToThreshold = channel.ClipLimiterEnable.EditableState;
        }
    }
}
