/*
 * Code-behind for a WPF monitoring view with three channels and a horizontal time ruler; each
 * channel has a left and a right vertical ruler and two description text blocks. When the
 * DataContext becomes a MonitorFeature, the control subscribes to its factory's reference-time
 * event, clears each channel's PlotBag, and places every visible generator into its group's bag.
 * Toggle buttons later add or remove single plots through the same PlotBag.SetVisibility path.
 * Each PlotBag holds at most a left and a right plot tag, and when only one plot is present both
 * rulers show that plot's scale. The horizontal ruler labels are rebuilt from the reference time
 * on the UI thread whenever that time changes.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;
using System.Threading;

using DalroVio.Controls;

namespace DalroVio.Audio.Features.Monitor
{
    public partial class MonitorFeatureControl
    {   
        /// <summary>
        /// Read-only dependency property: other code can read or bind to it, but writes go through
        /// the private key, so only this class and its subclasses can set it. Its default is a
        /// rectangle at the origin, 599 wide and 15 high.
        /// </summary>
        public Rect Bounds0
        {
            get { return (Rect)GetValue(Bounds0Property); }
            protected set { SetValue(Bounds0PropertyKey, value); }
        }
        /// <summary>
        /// RegisterReadOnly returns the key that carries write access; keeping the key private and
        /// exposing only its DependencyProperty keeps writes inside this class.
        /// </summary>
        private static readonly DependencyPropertyKey Bounds0PropertyKey = DependencyProperty.RegisterReadOnly("Bounds0", typeof(Rect), typeof(MonitorFeatureControl), new UIPropertyMetadata(new Rect(0, 0, 599, 15), null, null));
        public static readonly DependencyProperty Bounds0Property = Bounds0PropertyKey.DependencyProperty;

        /// <summary>
        /// Maps a channel number (0, 1 or 2, which is also the generator group) to the PlotBag that
        /// tracks which plots occupy that channel's left and right rulers.
        /// </summary>
        private readonly Dictionary<int, PlotBag> m_Plots = new Dictionary<int, PlotBag>();

        /// <summary>
        /// Lock object taken by OnFeatureReferenceTimeUpdated around its thread check and dispatch.
        /// </summary>
        private object o = new object();
        
        /// <summary>
        /// Builds one PlotBag per channel from the named XAML elements, so InitializeComponent must
        /// run first. Each PlotBag constructor collapses its rulers, which leaves every channel
        /// blank until a feature is assigned.
        /// </summary>
        public MonitorFeatureControl()
        {
            InitializeComponent();
            DataContextChanged += OnMonitorFeatureControlDataContextChanged;
            m_Plots = new Dictionary<int, PlotBag>();
            m_Plots.Add(0, new PlotBag(0, 0, rulerVerticalL0, rulerVerticalR0, tbCh0Left, tbCh0Right));
            m_Plots.Add(1, new PlotBag(1, 1, rulerVerticalL1, rulerVerticalR1, tbCh1Left, tbCh1Right));
            m_Plots.Add(2, new PlotBag(2, 2, rulerVerticalL2, rulerVerticalR2, tbCh2Left, tbCh2Right));
        }


        /// <summary>
        /// Rebinds the view to a new MonitorFeature in four steps: it detaches from the previous
        /// feature's factory, labels the time ruler from the new reference time, subscribes for
        /// later changes, and rebuilds every channel's plots from the generators' Visible flags.
        /// </summary>
        private void OnMonitorFeatureControlDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            {
                var oldValue = e.OldValue as MonitorFeature;
                if (oldValue != null)
                {
                    // Without this, the old factory would keep calling this control after it shows
                    // a different feature, and the subscription would keep the control reachable
                    // from that factory.
                    oldValue.Factory.ReferenceTimeUpdated -= OnFeatureReferenceTimeUpdated;
                }
            }

            var feature = e.NewValue as MonitorFeature;
            if (feature != null)
            {
                // Sets the time labels immediately, because the event only reports later changes.
                // This handler runs on the UI thread, so no dispatch is needed here.
                Update(feature.ReferenceTime);

                feature.Factory.ReferenceTimeUpdated += OnFeatureReferenceTimeUpdated;
              
                // generator.Index picks a colour from this resource array, so every visible
                // generator's Index must be a valid position in it.
                var brushArray = (Brush[])this.Resources["ARRAY_MonitoringBrushes"];

                // update ui

                foreach (var bag in m_Plots.Values)
                {
                    // Each bag is emptied before refilling. Otherwise tags left from the previous
                    // feature would make SetVisibility treat slots as taken and push new plots to
                    // the right side.
                    bag.LeftPlot = "";
                    bag.RightPlot = "";
                    bag.RuleBarLeft.Visibility = System.Windows.Visibility.Collapsed;
                    // The right ruler can be absent, so every use of it is guarded by a null
                    // check.
                    if (bag.RuleBarRight != null)
                    {
                        bag.RuleBarRight.Visibility = System.Windows.Visibility.Collapsed;
                    }
                }

                // Visible generators fill their group's bag in sequence order: the first takes the
                // left ruler and is mirrored on the right, and the second takes the right. For
                // example, two visible generators in group 1 leave LeftPlot holding the first tag
                // and RightPlot the second. Group must be a key of m_Plots.
                foreach (var generator in feature.Generators)
                {
                    if (generator.Visible)
                    {
                        m_Plots[generator.Group].SetVisibility(feature, generator.Tag, true, generator.Min, generator.Max, generator.Description, brushArray[generator.Index]);
                    }
                }

                // Count() enumerates the whole sequence. A channel with no generators has its
                // whole grid collapsed, and a channel with generators is shown.
                if (feature.GeneratorsChannel1.Count() == 0)
                {
                    gridChannel1.Visibility = Visibility.Collapsed; // If channel has no generators, removes it from screen                 
                }
                else
                {
                    gridChannel1.Visibility = Visibility.Visible;
                }

                if (feature.GeneratorsChannel2.Count() == 0)
                {
                    gridChannel2.Visibility = Visibility.Collapsed; // If channel has no generators, removes it from screen                 
                }
                else
                {
                    gridChannel2.Visibility = Visibility.Visible;
                }
            }
        }


        private void OnFeatureReferenceTimeUpdated(MonitorFeatureFactory sender, DateTime newReference)
        {
            // The lock keeps concurrent raises of the event from interleaving between the thread
            // check and the call or queueing.
            lock (o)
            {
                // The event can be raised off the UI thread, and RulerBar may only be changed on
                // the dispatcher thread. BeginInvoke queues the update without waiting for it.
                if (System.Threading.Thread.CurrentThread != Dispatcher.Thread)
                {
                    // Update takes an object so that it matches ParameterizedThreadStart;
                    // newReference is boxed and handed to it when the dispatcher runs the call.
                    Dispatcher.BeginInvoke(new ParameterizedThreadStart(Update), newReference);
                }
                else
                {
                    Update(newReference);
                }
            }
        }


        /// <summary>
        /// Installs a new format provider instead of changing the existing one, so the ruler
        /// redraws its labels from the new start time. arg must be a boxed DateTime, which both
        /// callers pass.
        /// </summary>
        private void Update(object arg)
        {
            this.rulerHorizontal.LabelFormatProvider = new LabelFormatProvider((DateTime)(arg));
        }

        /// <summary>
        /// Turns a ruler position given in seconds into a clock label relative to a fixed start
        /// time.
        /// </summary>
        private class LabelFormatProvider : IFormatProvider , ICustomFormatter
        {
            private readonly DateTime m_StartTime;
            public LabelFormatProvider(DateTime date)
            {
                m_StartTime = date;
            }

            /// <summary>
            /// Ignores format and formatProvider and treats arg as seconds after m_StartTime. The
            /// cast unboxes, so arg must be a boxed double. Example: with a start of 08:30:00 and
            /// arg 5400.0, 90 minutes are added and the label is 10:00; seconds are dropped, so arg
            /// 5430.0 also shows 10:00.
            /// </summary>
            public string Format(string format, object arg, IFormatProvider formatProvider)
            {
                return m_StartTime.AddSeconds((double)(arg)).ToString("HH:mm");
            }

            /// <summary>
            /// Returns itself only when asked for ICustomFormatter, which is how string formatting
            /// finds Format; any other request gets null.
            /// </summary>
            public object GetFormat(Type formatType)
            {
                if (formatType == typeof(ICustomFormatter))
                {
                    return this;
                }

                return null;
            }
        }

        /// <summary>
        /// Tracks the plot slots of one channel. LeftPlot and RightPlot hold the tags of the plots
        /// drawn against the left and right rulers, and an empty string marks a free slot. When
        /// exactly one plot is shown, both rulers carry its scale and both text blocks show its
        /// description and colour.
        /// </summary>
        private class PlotBag
        {
            public string LeftPlot { get; set; }
            public string RightPlot { get; set; }
            public Double TickFrequency { get; set; }
            public Double MajorTicksPass { get; set; }
            public RulerBar RuleBarRight
            {
                get { return m_RuleBarRight; }
                set { m_RuleBarRight = value; }
            }

            public RulerBar RuleBarLeft
            {
                get { return m_RuleBarLeft; }
                set { m_RuleBarLeft = value; }
            }

            public int Group { get; set; }
            /// <summary>
            /// channel selects which of the feature's description properties the helpers write.
            /// Both rulers start collapsed. If ruleBarRight is null, m_RuleBarRight stays null.
            /// </summary>
            public PlotBag(int channel, int group, RulerBar ruleBarLeft, RulerBar ruleBarRight, System.Windows.Controls.TextBlock tbLeft, System.Windows.Controls.TextBlock tbRight)
            {
                m_Channel = channel;
                Group = group;
                LeftPlot = "";
                RightPlot = "";
                m_tbLeft = tbLeft;
                m_tbRight = tbRight;

                m_RuleBarLeft = ruleBarLeft;
                m_RuleBarLeft.Visibility = System.Windows.Visibility.Collapsed;

                if (ruleBarRight != null)
                {
                    m_RuleBarRight = ruleBarRight;
                    m_RuleBarRight.Visibility = System.Windows.Visibility.Collapsed;
                }
            }

            private readonly int m_Channel;
            private readonly System.Windows.Controls.TextBlock m_tbLeft;
            private readonly System.Windows.Controls.TextBlock m_tbRight;

            private RulerBar m_RuleBarLeft;
            private RulerBar m_RuleBarRight;

            /// <summary>
            /// Adds or removes one plot tag. When visible is true, min, max, description and brush
            /// describe the plot; when hiding, only tag is read. A tag to hide that matches neither
            /// slot leaves the bag unchanged.
            /// </summary>
            public void SetVisibility(MonitorFeature feature, string tag, Boolean visible, double min, double max, String description, Brush brush)
            {
                if (visible)
                {
                    // When the left slot is free the plot goes there, and if the right slot is
                    // also free it is copied to the right so both rulers show one scale.
                    if (LeftPlot.Length == 0)
                    {
                        if (m_tbLeft != null)
                        {
                            if (brush != null)
                            {
                                m_tbLeft.Foreground = brush;
                            }
                            SetDescriptionLeft(feature, description);
                        }
                        LeftPlot = tag;
                        this.RuleBarLeft.Visibility = System.Windows.Visibility.Visible;
                        this.RuleBarLeft.LabelFormat = MonitorFeature.GetLabelFormat(tag);
                        this.RuleBarLeft.Minimum = min;
                        this.RuleBarLeft.Maximum = max;
                        // Minor ticks split the range from 0 to max into 20 steps, and every fifth
                        // tick is major. For example, max 100 gives a tick every 5 and a major
                        // tick every 25. The step is computed from max alone, not from max minus
                        // min.
                        this.RuleBarLeft.TickFrequency = max / 20;
                        this.RuleBarLeft.MajorTicksPass = 5;

                        if (RightPlot.Length == 0)
                        {
                            if (m_tbRight != null)
                            {
                                CopyDescriptionLeftToRight(feature);
                                m_tbRight.Foreground = m_tbLeft.Foreground;
                            }
                            if (RuleBarRight != null)
                            {
                                this.RuleBarRight.Visibility = System.Windows.Visibility.Visible;
                                this.RuleBarRight.LabelFormat = MonitorFeature.GetLabelFormat(tag);
                                this.RuleBarRight.Minimum = min;
                                this.RuleBarRight.Maximum = max;
                                this.RuleBarRight.TickFrequency = max / 20;
                                this.RuleBarRight.MajorTicksPass = 5;                                
                            }
                        }                       
                    }
                    else
                    {
                        // When the left slot is taken the plot goes right and replaces whatever
                        // the right side held, including a mirrored copy of the left plot.
                        // toggle_Checked refuses a new plot when both slots are full.
                        RightPlot = tag;
                        if (m_tbRight != null)
                        {
                            if (brush != null)
                            {
                                m_tbRight.Foreground = brush;
                            }
                            SetDescriptionRight(feature, description);
                        }
                        if (RuleBarRight != null)
                        {
                            this.RuleBarRight.Visibility = System.Windows.Visibility.Visible;
                            this.RuleBarRight.LabelFormat = MonitorFeature.GetLabelFormat(tag);
                            this.RuleBarRight.Minimum = min;
                            this.RuleBarRight.Maximum = max;
                            this.RuleBarRight.TickFrequency = max / 20;
                            this.RuleBarRight.MajorTicksPass = 5;
                        }
                    }
                }
                else
                {
                    // When the left plot is removed and a right plot remains, the left ruler and
                    // text are rebuilt from the right side. LeftPlot stays empty, so the next plot
                    // added takes the left slot and replaces that copy.
                    if (LeftPlot == tag)
                    {
                        if (m_tbLeft != null)
                        {
                            SetDescriptionLeft(feature, "MONITOR_EmptyString");
                        }
                        LeftPlot = "";
                        this.RuleBarLeft.Visibility = System.Windows.Visibility.Collapsed;
                        if (RightPlot.Length == 0)
                        {
                            if (RuleBarRight != null)
                            {
                                this.RuleBarRight.Visibility = System.Windows.Visibility.Collapsed;
                                if (m_tbRight != null)
                                {
                                    SetDescriptionRight(feature, "MONITOR_EmptyString");
                                }
                            }
                            
                        }
                        else
                        {
                            if (RuleBarLeft != null)
                            {
                                this.RuleBarLeft.Visibility = System.Windows.Visibility.Visible;
                                this.RuleBarLeft.LabelFormat = RuleBarRight.LabelFormat;
                                this.RuleBarLeft.Minimum = RuleBarRight.Minimum;
                                this.RuleBarLeft.Maximum = RuleBarRight.Maximum;
                                this.RuleBarLeft.TickFrequency = RuleBarRight.TickFrequency;
                                this.RuleBarLeft.MajorTicksPass = RuleBarRight.MajorTicksPass;
                                if ((m_tbLeft != null) && (m_tbRight != null))
                                {
                                    m_tbLeft.Foreground = this.m_tbRight.Foreground;
                                    CopyDescriptionRightToLeft(feature);
                                }
                            }                            
                        }                       
                    }
                    else if (RightPlot == tag)
                    {                        
                        // When the right plot is removed and a left plot remains, the right side
                        // becomes a mirror of it again, which restores the single-plot state built
                        // when that plot was added.
                        RightPlot = "";
                        if (m_tbRight != null)
                        {
                            SetDescriptionRight(feature, "MONITOR_EmptyString");
                        }
                        if (RuleBarRight != null)
                        {
                            this.RuleBarRight.Visibility = System.Windows.Visibility.Collapsed;
                        }
                        if (LeftPlot.Length == 0)
                        {
                            if (RuleBarLeft != null)
                            {
                                this.RuleBarLeft.Visibility = System.Windows.Visibility.Collapsed;
                                if (m_tbLeft != null)
                                {
                                    SetDescriptionLeft(feature, "MONITOR_EmptyString");
                                }
                            }
                        }
                        else
                        {
                            if (this.RuleBarRight != null)
                            {
                                this.RuleBarRight.Visibility = System.Windows.Visibility.Visible;
                                this.RuleBarRight.LabelFormat = RuleBarLeft.LabelFormat;
                                this.RuleBarRight.Minimum = RuleBarLeft.Minimum;
                                this.RuleBarRight.Maximum = RuleBarLeft.Maximum;
                                this.RuleBarRight.TickFrequency = RuleBarLeft.TickFrequency;
                                this.RuleBarRight.MajorTicksPass = RuleBarLeft.MajorTicksPass;
                            }
                            
                            if ((this.m_tbLeft!= null) && (this.m_tbRight!= null))
                            {
                                CopyDescriptionLeftToRight(feature);
                                m_tbRight.Foreground = this.m_tbLeft.Foreground;
                            }
                        }
                    }
                }
            }
            
            /// <summary>
            /// This helper and the three after it send a write to the matching channel's Left or
            /// Right description property on the feature; a channel outside 0 to 2 writes nothing.
            /// </summary>
            private void CopyDescriptionRightToLeft(MonitorFeature feature)
            {
                if (this.m_Channel == 0)
                {
                    feature.DescriptionCh0Left = feature.DescriptionCh0Right;
                    return;
                }
                if (this.m_Channel == 1)
                {
                    feature.DescriptionCh1Left = feature.DescriptionCh1Right;
                    return;
                }
                if (this.m_Channel == 2)
                {
                    feature.DescriptionCh2Left = feature.DescriptionCh2Right;
                }
            }

            private void CopyDescriptionLeftToRight(MonitorFeature feature)
            {
                if (this.m_Channel == 0)
                {
                    feature.DescriptionCh0Right = feature.DescriptionCh0Left;
                    return;
                }
                if (this.m_Channel == 1)
                {
                    feature.DescriptionCh1Right = feature.DescriptionCh1Left;
                    return;
                }
                if (this.m_Channel == 2)
                {
                    feature.DescriptionCh2Right = feature.DescriptionCh2Left;
                }
            }

            private void SetDescriptionLeft(MonitorFeature feature, string text)
            {
                if (this.m_Channel == 0)
                {
                    feature.DescriptionCh0Left = text;
                    return;
                }
                if (this.m_Channel == 1)
                {
                    feature.DescriptionCh1Left = text;
                    return;
                }
                if (this.m_Channel == 2)
                {
                    feature.DescriptionCh2Left = text;
                }
            }

            private void SetDescriptionRight(MonitorFeature feature, string text)
            {
                if (this.m_Channel == 0)
                {
                    feature.DescriptionCh0Right = text;
                    return;
                }
                if (this.m_Channel == 1)
                {
                    feature.DescriptionCh1Right = text;
                    return;
                }
                if (this.m_Channel == 2)
                {
                    feature.DescriptionCh2Right = text;
                }
            }
        }

        /// <summary>
        /// Adds the plot for a toggle that was switched on. The first two characters of the
        /// toggle's Tag are parsed as the channel number (a tag beginning "01" selects channel 1),
        /// and its DataContext must be a MonitorPointGenerator.
        /// </summary>
        private void toggle_Checked(object sender, RoutedEventArgs e)
        {
            var toggle = (LightedToggleButton)sender;           

            int ch = -1;
            // Only the prefix is parsed for the channel; the full Tag string stays the plot's
            // identity in both the feature and the bag.
            Int32.TryParse(toggle.Tag.ToString().Substring(0, 2), out ch);

            PlotBag bag = null;
            if (ch >= 0)
            {
                bag = m_Plots[ch];
            }
            if (bag != null)
            {
                // When both slots are taken the click is refused, and the button is set back to
                // unchecked so it does not look active.
                if ((bag.LeftPlot.Length > 0) && (bag.RightPlot.Length > 0))
                {
                    e.Handled = true;
                    toggle.IsChecked = false;
                    return;
                }

                var gen = (MonitorPointGenerator)toggle.DataContext;
                var feature = this.DataContext as MonitorFeature;

                var brush = toggle.LightBrush;

                // The feature's visibility flag is set before the bag claims a slot, and the
                // toggle's light brush becomes the plot's text colour.
                feature.SetVisibility(toggle.Tag.ToString(), true);
                bag.SetVisibility(feature, toggle.Tag.ToString(), true, gen.Min, gen.Max, gen.Description, brush);
            }
        }

        /// <summary>
        /// Removes the plot for a toggle that was switched off: the feature is updated first, then
        /// the bag frees whichever slot holds this tag. The min, max, description and brush passed
        /// below are not read on this path.
        /// </summary>
        private void toggle_Unchecked(object sender, RoutedEventArgs e)
        {
            var toggle = (LightedToggleButton)sender;
            var feature = this.DataContext as MonitorFeature;

            feature.SetVisibility(toggle.Tag.ToString(), false);

            int ch = -1;
            Int32.TryParse(toggle.Tag.ToString().Substring(0,2), out ch);

            if ((ch >= 0) && (m_Plots[ch] != null))
            {
                m_Plots[ch].SetVisibility(feature, toggle.Tag.ToString(), false, 0.0, 0.0, "", null);
            }

            
        }       
    }
}
