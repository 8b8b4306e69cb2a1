/*
 * Drives a WPF monitoring view with three plot areas. Each plot area has a left and a right
 * vertical ruler and a description text for each side. When a MonitorFeature becomes the
 * DataContext, the control subscribes to its factory's reference-time event, rebuilds the three
 * PlotBag instances, and places each visible generator on a plot side, reusing the side remembered
 * for its tag in m_GeneratorPositioning. Channel toggle handlers later add or remove single
 * generators on a plot and record the side each one lands on. Module toggles re-run the whole
 * setup by resetting DataContext, and LabelFormatProvider turns horizontal ruler values into clock
 * times from the reference time.
 */
namespace DalroVio.Audio.Features.Monitor
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Linq;
	using System.Threading;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;
	using DalroVio.Controls;

	using DalroVio.Controls.Charting;

	/// <summary>
	/// Interaction logic for MonitorFeatureControl.xaml.
	/// </summary>
	public partial class MonitorFeatureControl : UserControl
	{
		#region Static Fields

		/// <summary>
		/// Maps plot index 0..2 to its PlotBag. The index comes from a generator's Group or from
		/// the first two characters of a toggle's Tag, so any other key makes the indexer throw
		/// KeyNotFoundException.
		/// </summary>
		private readonly Dictionary<int, PlotBag> m_Plots = new Dictionary<int, PlotBag>();

		/// <summary>
		/// Remembers, per generator tag, the side it last occupied. ResetGraphics does not clear
		/// it, so after a DataContext reset such as a module switch, generators return to the same
		/// side through ForceVisibility instead of taking the first free one.
		/// </summary>
		private Dictionary<string, PlotSide> m_GeneratorPositioning = new Dictionary<string, PlotSide>();

		/// <summary>
		/// Lock object taken only by OnFeatureReferenceTimeUpdated.
		/// </summary>
		private object o = new object();

		/// <summary>
		/// Public identifier of the read-only Bounds0 property. It is assigned in the static
		/// constructor from Bounds0PropertyKey, whose field initializer has already run by then,
		/// because C# runs all static field initializers before the static constructor body.
		/// </summary>
		public static readonly System.Windows.DependencyProperty Bounds0Property;

		#endregion

		#region Constructors and Destructors

		static MonitorFeatureControl()
		{
			Bounds0Property = Bounds0PropertyKey.DependencyProperty;
		}

		public MonitorFeatureControl()
		{
			this.InitializeComponent();

			// Subscribed before any DataContext is assigned, so every later change, including the
			// first assignment, runs the full plot setup.
			DataContextChanged += OnMonitorFeatureControlDataContextChanged;

			toggleModule0.Content = "Ch1 - Ch2";
			toggleModule1.Content = "Ch3 - Ch4";

			m_Plots = new Dictionary<int, PlotBag>();
			// Plot index, channel and group are equal for each entry, so m_Plots[k] writes the
			// DescriptionChk pair of the feature. ResetGraphics rebuilds exactly these three
			// entries.
			m_Plots.Add(0, new PlotBag(0, 0, rulerVerticalL0, rulerVerticalR0, tbCh0Left, tbCh0Right));
			m_Plots.Add(1, new PlotBag(1, 1, rulerVerticalL1, rulerVerticalR1, tbCh1Left, tbCh1Right));
			m_Plots.Add(2, new PlotBag(2, 2, rulerVerticalL2, rulerVerticalR2, tbCh2Left, tbCh2Right));

		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Identifies the read-only <see cref="Bounds0"/> dependency property key.
		/// </summary>
		private static readonly System.Windows.DependencyPropertyKey Bounds0PropertyKey = System.Windows.DependencyProperty.RegisterReadOnly(
			"Bounds0", typeof(System.Windows.Rect), typeof(MonitorFeatureControl), new System.Windows.UIPropertyMetadata(new Rect(0, 0, 599, 15)));

		/// <summary>
		/// Readable by anyone through Bounds0Property, but writable only by this class and derived
		/// classes through the private key. Defaults to Rect(0, 0, 599, 15).
		/// </summary>
		public Rect Bounds0
		{
			get
			{
				return (Rect)GetValue(Bounds0Property);
			}

			protected set
			{
				this.SetValue(Bounds0PropertyKey, value);
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Moves the event subscription from the old feature's factory to the new one, then
		/// rebuilds all plots for the new feature. A null or non-MonitorFeature new value only
		/// unsubscribes, and the module toggles rely on this by setting DataContext to null before
		/// reassigning it.
		/// </summary>
		private void OnMonitorFeatureControlDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			MonitorFeature old = e.OldValue as MonitorFeature;

			if (old != null && old.Factory != null)
			{
				old.Factory.ReferenceTimeUpdated -= this.OnFeatureReferenceTimeUpdated;
			}

			MonitorFeature monitorFeature = e.NewValue as MonitorFeature;

			if (monitorFeature != null)
			{
				// Setting IsChecked in code does not raise Click, so this does not re-enter the
				// module toggle handlers. It only mirrors the feature's current module, and any
				// value other than 0 selects the second button.
				if (monitorFeature.HasMoreThanOneModule)
				{
					if(monitorFeature.Module == 0)
					{
						toggleModule0.IsChecked = true;
						toggleModule1.IsChecked = false;
					}
					else
					{
						toggleModule0.IsChecked = false;
						toggleModule1.IsChecked = true;
					}
				}
				else
				{
					toggleModulesButton.Visibility = Visibility.Collapsed;
				}


				// Sets the horizontal ruler labels from the current reference time instead of
				// waiting for the event subscribed below.
				this.Update(monitorFeature.ReferenceTime);

				monitorFeature.Factory.ReferenceTimeUpdated += this.OnFeatureReferenceTimeUpdated;

				// Must run before generators are placed, because it empties all descriptions and
				// replaces the PlotBags, so every side starts free.
				this.ResetGraphics(monitorFeature);

				// Brushes are picked by generator.Index, so this resource array needs an entry for
				// the Index of every visible generator.
				var brushes = (Brush[])this.Resources["ARRAY_MonitoringBrushes"];


				PlotSide tempPlotSide;
				foreach (MonitorPointGenerator generator in monitorFeature.Generators)
				{
					if (generator.Visible)
					{
						// A tag with a remembered side is forced back onto that side. Otherwise
						// SetVisibility takes the left side if it is free, else the right. For
						// example, visible generators A then B of group 1 with no history land on
						// Left and Right of plot 1, and a third generator in that group replaces B
						// on the right.
						if (m_GeneratorPositioning.TryGetValue(generator.Tag, out tempPlotSide))
						{
							m_Plots[generator.Group].ForceVisibility(
								monitorFeature,
								generator.Tag,
								true,
								generator.Min,
								generator.Max,
								generator.Description,
								brushes[generator.Index],
								tempPlotSide);
						}
						else
						{
							m_Plots[generator.Group].SetVisibility(
								monitorFeature,
								generator.Tag,
								true,
								generator.Min,
								generator.Max,
								generator.Description,
								brushes[generator.Index],
								out tempPlotSide);
						}

						// tempPlotSide is Left or Right on both paths here, so this only stores or
						// refreshes the tag's entry.
						RefreshGeneratorPositioning(generator.Tag, tempPlotSide);
					}
				}


				

				// A channel has no toggles at all -> hide the bottom plot
				if (monitorFeature.GeneratorsChannel1.Count() == 0)
				{
					this.gridChannel1.Visibility = Visibility.Collapsed;
				}
				else
				{
					this.gridChannel1.Visibility = Visibility.Visible;
				}

				// A channel has no toggles at all -> hide the bottom plot
				if (monitorFeature.GeneratorsChannel2.Count() == 0)
				{
					this.gridChannel2.Visibility = Visibility.Collapsed;
				}
				else
				{
					this.gridChannel2.Visibility = Visibility.Visible;
				}
			}
		}

		/// <summary>
		/// Resets the six description texts and rebuilds the three PlotBags, whose constructors
		/// hide the rulers. m_GeneratorPositioning is kept on purpose so remembered sides survive.
		/// </summary>
		private void ResetGraphics(MonitorFeature monitorFeature)
		{
			//Reset description
			monitorFeature.DescriptionCh0Left = "MONITOR_EmptyString";
			monitorFeature.DescriptionCh1Left = "MONITOR_EmptyString";
			monitorFeature.DescriptionCh2Left = "MONITOR_EmptyString";
			monitorFeature.DescriptionCh0Right = "MONITOR_EmptyString";
			monitorFeature.DescriptionCh1Right = "MONITOR_EmptyString";
			monitorFeature.DescriptionCh2Right = "MONITOR_EmptyString";

			//Clear plots dictionary
			m_Plots.Clear();
			m_Plots.Add(0, new PlotBag(0, 0, rulerVerticalL0, rulerVerticalR0, tbCh0Left, tbCh0Right));
			m_Plots.Add(1, new PlotBag(1, 1, rulerVerticalL1, rulerVerticalR1, tbCh1Left, tbCh1Right));
			m_Plots.Add(2, new PlotBag(2, 2, rulerVerticalL2, rulerVerticalR2, tbCh2Left, tbCh2Right));
		}

		/// <summary>
		/// Keeps m_GeneratorPositioning in step with a plot's result: Hidden removes the tag, while
		/// Left or Right stores it. The early return skips the removal when the tag has no entry.
		/// </summary>
		private void RefreshGeneratorPositioning(string p_tag, PlotSide p_side)
		{
			PlotSide tempPlotSide;
			bool found =m_GeneratorPositioning.TryGetValue(p_tag, out tempPlotSide);
			if(!found && p_side == PlotSide.Hidden)
			{
				return;
			}

			if (p_side == PlotSide.Hidden)
			{
				m_GeneratorPositioning.Remove(p_tag);
			}
			else
			{
				m_GeneratorPositioning[p_tag] = p_side;
			}
		}

		/// <summary>
		/// Handles reference-time changes from the factory, which can arrive on a thread other than
		/// the UI thread. Ruler properties belong to the UI thread, so off-thread calls go through
		/// Dispatcher.Invoke, which blocks until Update has run. The ParameterizedThreadStart
		/// delegate is used because it matches Update's object parameter.
		/// </summary>
		private void OnFeatureReferenceTimeUpdated(MonitorFeatureFactory sender, DateTime newReference)
		{
			lock (this.o)
			{
				if (Thread.CurrentThread != this.Dispatcher.Thread)
				{
					this.Dispatcher.Invoke(new ParameterizedThreadStart(this.Update), newReference);
				}
				else
				{
					this.Update(newReference);
				}
			}
		}

		/// <summary>
		/// arg must be a boxed DateTime, or the unboxing cast throws InvalidCastException.
		/// Replacing the provider makes the ruler compute its labels from the new start time.
		/// </summary>
		private void Update(object arg)
		{
			this.rulerHorizontal.LabelFormatProvider = new LabelFormatProvider((DateTime)arg);
		}

		/// <summary>
		/// Adds the generator behind a channel toggle to its plot. The toggle's Tag serves both as
		/// the generator tag and, through its first two characters, as the plot index, so a Tag
		/// starting with "01" selects plot 1. Substring throws for tags shorter than two
		/// characters.
		/// </summary>
		private void toggle_Checked(object sender, RoutedEventArgs e)
		{
			var item = (LightedToggleButton)sender;

			int index = -1;
			// On a failed parse, int.TryParse overwrites the -1 with 0, so a Tag whose first two
			// characters are not a number falls back to plot 0. A prefix such as "-1" parses as -1
			// and skips the plot.
			int.TryParse(item.Tag.ToString().Substring(0, 2), out index);

			PlotBag plot = null;
			if (index >= 0)
			{
				plot = m_Plots[index];
			}

			if (plot != null)
			{
				// A plot holds at most two generators. Unchecking the button here raises
				// Unchecked, and toggle_Unchecked finds the tag on neither side, so the plot and
				// m_GeneratorPositioning stay unchanged.
				if (plot.LeftPlot.Length > 0 && plot.RightPlot.Length > 0)
				{
					e.Handled = true; //Prevent from checking
					item.IsChecked = false;
					return;
				}

				// The button's DataContext must be the MonitorPointGenerator it controls. Its
				// LightBrush, not the resource brush array, colors the description.
				var generator = (MonitorPointGenerator)item.DataContext;
				var monitorFeature = this.DataContext as MonitorFeature;

				var brush = item.LightBrush;
				// Marks the generator visible on the feature first, then claims a side on the
				// plot. The returned side is remembered for later DataContext rebuilds.
				monitorFeature.SetVisibility(item.Tag.ToString(), true);
				PlotSide tempPlotSide;
				plot.SetVisibility(
					monitorFeature,
					item.Tag.ToString(),
					true,
					generator.Min,
					generator.Max,
					generator.Description,
					brush,
					out tempPlotSide);


				RefreshGeneratorPositioning(item.Tag.ToString(), tempPlotSide);
			}
		}

		/// <summary>
		/// Reverses toggle_Checked. The feature marks the tag hidden, and if the plot holds the tag
		/// on a side, that side is freed and the tag's remembered side is removed.
		/// </summary>
		private void toggle_Unchecked(object sender, RoutedEventArgs e)
		{
			var item = (LightedToggleButton)sender;

			var monitorFeature = this.DataContext as MonitorFeature;

			monitorFeature.SetVisibility(item.Tag.ToString(), false);

			int index = -1;
			int.TryParse(item.Tag.ToString().Substring(0, 2), out index);

			if (index >= 0 && m_Plots[index] != null)
			{
				PlotSide tempPlotSide;
				m_Plots[index].SetVisibility(monitorFeature, item.Tag.ToString(), false, 0, 0, "", null, out tempPlotSide);

				RefreshGeneratorPositioning(item.Tag.ToString(), tempPlotSide);
			}
		}

		#endregion


		/// <summary>
		/// Formats ruler values as clock times: each value is a number of seconds added to the
		/// start time and shown as HH:mm. For example, a start of 08:59:30 with value 45.0 gives
		/// 09:00:15, shown as "09:00".
		/// </summary>
		class LabelFormatProvider : IFormatProvider, ICustomFormatter
		{
			private DateTime m_StartTime;

			public LabelFormatProvider(DateTime date)
			{
				m_StartTime = date;
			}

			public string Format(string format, object arg, IFormatProvider formatProvider)
			{
				// The format string is ignored, and arg must be a boxed double or the cast throws.
				return m_StartTime.AddSeconds((double)arg).ToString("HH:mm");
			}

			/// <summary>
			/// Returning this only for ICustomFormatter makes composite formatting with this
			/// provider send every value through Format. All other requests get null.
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
		/// One plot area with a left and a right ruler and their description texts. LeftPlot and
		/// RightPlot hold the tag placed on each side, and an empty string means the side is free.
		/// A ruler whose side is free mirrors the other side's scale, color and description, so
		/// both axes stay labelled while only one generator is shown.
		/// </summary>
		private class PlotBag
		{
			/// <summary>
			/// Chooses which DescriptionCh pair on the feature the description helpers write: 0
			/// maps to Ch0, 1 or 3 to Ch1, and 2 or 4 to Ch2. Any other value writes nothing.
			/// </summary>
			private readonly int m_Channel;
			private readonly TextBlock m_tbLeft;
			private readonly TextBlock m_tbRight;

			public string LeftPlot { get; set; }

			public string RightPlot { get; set; }

			public double TickFrequency { get; set; }

			public double MajorTicksPass { get; set; }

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

			private RulerBar m_RuleBarLeft;

			private RulerBar m_RuleBarRight;

			/// <summary>
			/// The left ruler must be non-null because its Visibility is set without a check. The
			/// right ruler may be null and is then left unset. Both rulers start hidden until a
			/// generator is placed.
			/// </summary>
			public PlotBag(int channel, int group, RulerBar ruleBarLeft, RulerBar ruleBarRight, TextBlock tbLeft, TextBlock tbRight)
			{
				m_Channel = channel;
				this.Group = group;
				this.LeftPlot = "";
				this.RightPlot = "";
				this.m_tbLeft = tbLeft;
				this.m_tbRight = tbRight;
				this.m_RuleBarLeft = ruleBarLeft;
				RuleBarLeft.Visibility = Visibility.Hidden;

				if (ruleBarRight != null)
				{
					this.m_RuleBarRight = ruleBarRight;
					RuleBarRight.Visibility = Visibility.Hidden;
				}
			}

			/// <summary>
			/// Places tag on the given side even if that side is already taken, which restores a
			/// remembered side. Hidden returns without changes.
			/// </summary>
			public void ForceVisibility(MonitorFeature feature, string tag, bool visible, double min, double max, string description, System.Windows.Media.Brush brush, PlotSide p_side)
			{
				
				if(p_side == PlotSide.Hidden)
				{
					return;
				}

				if (p_side == PlotSide.Left)
				{
					if (this.m_tbLeft != null)
					{
						if (brush != null)
						{
							this.m_tbLeft.Foreground = brush;
						}

						SetDescriptionLeft(feature, description);
					}

					this.LeftPlot = tag;
					this.RuleBarLeft.Visibility = Visibility.Visible;
					this.RuleBarLeft.LabelFormat = DalroVio.Audio.Features.Monitor.MonitorFeature.GetLabelFormat(tag);
					this.RuleBarLeft.Minimum = min;
					this.RuleBarLeft.Maximum = max;
					// Ticks are max / 20 apart regardless of min, so max 100 gives a tick every 5.
					// MajorTicksPass is fixed at 5.
					this.RuleBarLeft.TickFrequency = max/20;
					this.RuleBarLeft.MajorTicksPass = 5;

					if (this.RightPlot.Length == 0)
					{
						// If no right plot has been yet defined, use the left one also for the right plot
						if (this.RuleBarRight != null)
						{
							this.RuleBarRight.Visibility = Visibility.Visible;
							this.RuleBarRight.LabelFormat = DalroVio.Audio.Features.Monitor.MonitorFeature.GetLabelFormat(tag);
							this.RuleBarRight.Minimum = min;
							this.RuleBarRight.Maximum = max;
							this.RuleBarRight.TickFrequency = max / 20;
							this.RuleBarRight.MajorTicksPass = 5;
						}

						if (this.m_tbRight != null && this.m_tbLeft != null)
						{
							this.m_tbRight.Foreground = this.m_tbLeft.Foreground;
							this.CopyDescriptionLeftToRight(feature);
						}
					}

				}
				else if(p_side == PlotSide.Right)
				{
					if (this.m_tbRight != null)
					{
						if (brush != null)
						{
							this.m_tbRight.Foreground = brush;
						}

						SetDescriptionRight(feature, description);
					}

					this.RightPlot = tag;
					this.RuleBarRight.Visibility = Visibility.Visible;
					this.RuleBarRight.LabelFormat = DalroVio.Audio.Features.Monitor.MonitorFeature.GetLabelFormat(tag);
					this.RuleBarRight.Minimum = min;
					this.RuleBarRight.Maximum = max;
					this.RuleBarRight.TickFrequency = max / 20;
					this.RuleBarRight.MajorTicksPass = 5;

					// A free left side takes over the right ruler's scale, color and description.
					if (this.LeftPlot.Length == 0 && this.RuleBarLeft != null)
					{
						this.RuleBarLeft.Visibility = Visibility.Visible;
						this.RuleBarLeft.LabelFormat = this.RuleBarRight.LabelFormat;
						this.RuleBarLeft.Minimum = this.RuleBarRight.Minimum;
						this.RuleBarLeft.Maximum = this.RuleBarRight.Maximum;
						this.RuleBarLeft.TickFrequency = this.RuleBarRight.TickFrequency;
						this.RuleBarLeft.MajorTicksPass = this.RuleBarRight.MajorTicksPass;

						if (this.m_tbLeft != null && this.m_tbRight != null)
						{
							this.m_tbLeft.Foreground = this.m_tbRight.Foreground;
							this.CopyDescriptionRightToLeft(feature);
						}
					}
				}
			}

			/// <summary>
			/// Adds a tag when visible is true, or removes it when false, and reports the resulting
			/// side in p_side. Adding takes the left side when LeftPlot is empty, otherwise the
			/// right, replacing any tag already there. min, max, description and brush matter only
			/// when adding. Removing a tag found on neither side changes nothing and returns
			/// Hidden.
			/// </summary>
			public void SetVisibility(MonitorFeature feature, 
									string tag, 
									bool visible, 
									double min, 
									double max, 
									string description, 
									System.Windows.Media.Brush brush,
									out PlotSide p_side)
			{
				p_side = PlotSide.Hidden;
				if (visible)
				{
					if (this.LeftPlot.Length == 0)
					{
						if (this.m_tbLeft != null)
						{
							if (brush != null)
							{
								this.m_tbLeft.Foreground = brush;
							}

							SetDescriptionLeft(feature, description);
						}

						this.LeftPlot = tag;
						p_side = PlotSide.Left;
						this.RuleBarLeft.Visibility = Visibility.Visible;
						this.RuleBarLeft.LabelFormat = DalroVio.Audio.Features.Monitor.MonitorFeature.GetLabelFormat(tag);
						this.RuleBarLeft.Minimum = min;
						this.RuleBarLeft.Maximum = max;
						this.RuleBarLeft.TickFrequency = max / 20;
						this.RuleBarLeft.MajorTicksPass = 5;

						if (this.RightPlot.Length == 0)
						{
							// If no right plot has been yet defined, use the left one also for the right plot

							if (this.m_tbRight != null)
							{
								this.CopyDescriptionLeftToRight(feature);
								this.m_tbRight.Foreground = this.m_tbLeft.Foreground;
							}

							if (this.RuleBarRight != null)
							{


								this.RuleBarRight.Visibility = Visibility.Visible;
								this.RuleBarRight.LabelFormat = DalroVio.Audio.Features.Monitor.MonitorFeature.GetLabelFormat(tag);
								this.RuleBarRight.Minimum = min;
								this.RuleBarRight.Maximum = max;
								this.RuleBarRight.TickFrequency = max / 20;
								this.RuleBarRight.MajorTicksPass = 5;
							}
						}
					}
					else
					{
						this.RightPlot = tag;
						p_side = PlotSide.Right;
						if (this.m_tbRight != null)
						{
							if (brush != null)
							{
								this.m_tbRight.Foreground = brush;
							}

							SetDescriptionRight(feature, description);
						}

						if (this.RuleBarRight != null)
						{
							this.RuleBarRight.Visibility = Visibility.Visible;
							this.RuleBarRight.LabelFormat = DalroVio.Audio.Features.Monitor.MonitorFeature.GetLabelFormat(tag);
							this.RuleBarRight.Minimum = min;
							this.RuleBarRight.Maximum = max;
							this.RuleBarRight.TickFrequency = max / 20;
							this.RuleBarRight.MajorTicksPass = 5;
						}
					}
				}
				else
				{
					// Freeing the left side: if the right is also free, both rulers hide and both
					// descriptions are cleared. Otherwise the left ruler switches to mirror the
					// right. LeftPlot stays empty, so the next added tag takes the left side
					// again.
					if (this.LeftPlot == tag)
					{
						if (this.m_tbLeft != null)
						{
							SetDescriptionLeft(feature, "MONITOR_EmptyString");
						}

						this.LeftPlot = "";
						p_side = PlotSide.Hidden;
						this.RuleBarLeft.Visibility = Visibility.Hidden;

						if (this.RightPlot.Length == 0)
						{
							if (this.RuleBarRight != null)
							{
								this.RuleBarRight.Visibility = Visibility.Hidden;
								if (this.m_tbRight != null)
								{
									SetDescriptionRight(feature, "MONITOR_EmptyString");
								}
							}
						}
						else
						{
							if (this.RuleBarLeft != null)
							{
								this.RuleBarLeft.Visibility = Visibility.Visible;
								this.RuleBarLeft.LabelFormat = this.RuleBarRight.LabelFormat;
								this.RuleBarLeft.Minimum = this.RuleBarRight.Minimum;
								this.RuleBarLeft.Maximum = this.RuleBarRight.Maximum;
								this.RuleBarLeft.TickFrequency = this.RuleBarRight.TickFrequency;
								this.RuleBarLeft.MajorTicksPass = this.RuleBarRight.MajorTicksPass;

								if (this.m_tbLeft != null && this.m_tbRight != null)
								{
									this.m_tbLeft.Foreground = this.m_tbRight.Foreground;
									this.CopyDescriptionRightToLeft(feature);
								}
							}
						}
					}
					else if (this.RightPlot == tag)
					{
						this.RightPlot = "";
						p_side = PlotSide.Hidden;
						if (this.m_tbRight != null)
						{
							SetDescriptionRight(feature, "MONITOR_EmptyString");
						}

						if (this.RuleBarRight != null)
						{
							this.RuleBarRight.Visibility = Visibility.Hidden;
						}

						if (this.LeftPlot.Length == 0)
						{
							if (this.RuleBarLeft != null)
							{
								this.RuleBarLeft.Visibility = Visibility.Hidden;
								if (this.m_tbLeft != null)
								{
									SetDescriptionLeft(feature, "MONITOR_EmptyString");
								}
							}
						}
						else
						{
							if (this.RuleBarRight != null)
							{
								this.RuleBarRight.Visibility = Visibility.Visible;
								this.RuleBarRight.LabelFormat = this.RuleBarLeft.LabelFormat;
								this.RuleBarRight.Minimum = this.RuleBarLeft.Minimum;
								this.RuleBarRight.Maximum = this.RuleBarLeft.Maximum;
								this.RuleBarRight.TickFrequency = this.RuleBarLeft.TickFrequency;
								this.RuleBarRight.MajorTicksPass = this.RuleBarLeft.MajorTicksPass;
							}

							if (this.m_tbLeft != null && this.m_tbRight != null)
							{
								this.CopyDescriptionLeftToRight(feature);
								this.m_tbRight.Foreground = this.m_tbLeft.Foreground;
							}
						}
					}
				}
			}

			/// <summary>
			/// Copies a description across sides using the same channel mapping as
			/// SetDescriptionLeft and SetDescriptionRight, so the mirrored axis shows the same
			/// text.
			/// </summary>
			private void CopyDescriptionRightToLeft(MonitorFeature feature)
			{
				if (m_Channel == 0)
				{
					feature.DescriptionCh0Left = feature.DescriptionCh0Right;
				}
				else if (m_Channel == 1 || m_Channel == 3)
				{
					feature.DescriptionCh1Left = feature.DescriptionCh1Right;
				}
				else if (m_Channel == 2 || m_Channel == 4)
				{
					feature.DescriptionCh2Left = feature.DescriptionCh2Right;
				}
			}

			private void CopyDescriptionLeftToRight(MonitorFeature feature)
			{
				if (m_Channel == 0)
				{
					feature.DescriptionCh0Right = feature.DescriptionCh0Left;
				}
				else if (m_Channel == 1 || m_Channel == 3)
				{
					feature.DescriptionCh1Right = feature.DescriptionCh1Left;
				}
				else if (m_Channel == 2 || m_Channel == 4)
				{
					feature.DescriptionCh2Right = feature.DescriptionCh2Left;
				}
			}

			private void SetDescriptionLeft(MonitorFeature feature, string text)
			{
				if (m_Channel == 0)
				{
					feature.DescriptionCh0Left = text;
				}
				else if (m_Channel == 1 || m_Channel == 3)
				{
					feature.DescriptionCh1Left = text;
				}
				else if (m_Channel == 2 || m_Channel == 4)
				{
					feature.DescriptionCh2Left = text;
				}
			}

			private void SetDescriptionRight(MonitorFeature feature, string text)
			{
				if (m_Channel == 0)
				{
					feature.DescriptionCh0Right = text;
				}
				else if (m_Channel == 1 || m_Channel == 3)
				{
					feature.DescriptionCh1Right = text;
				}
				else if (m_Channel == 2 || m_Channel == 4)
				{
					feature.DescriptionCh2Right = text;
				}
			}
		}

		#region Toggle buttons for modules

		/// <summary>
		/// Click fires after the ToggleButton has flipped IsChecked. Becoming checked selects
		/// module 0 and rebuilds the view. A click on an already checked button unchecks it, so the
		/// button is checked again and the module stays the same.
		/// </summary>
		private void module0ToggleButton_Clicked(object sender, RoutedEventArgs e)
		{
			var monitorFeature = this.DataContext as MonitorFeature;
			var pressedButton = sender as System.Windows.Controls.Primitives.ToggleButton;
			var otherButton = this.toggleModule1;
			if(pressedButton.IsChecked.Value)
			{
				
				monitorFeature.Module = 0;
				otherButton.IsChecked = false;
				// Setting DataContext to null first makes the reassignment raise
				// DataContextChanged even though it is the same object. The first change
				// unsubscribes from the factory, and the second runs the full setup for the new
				// module.
				DataContext = null;
				DataContext = monitorFeature;
			}
			else
			{
				pressedButton.IsChecked = true;
			}
		}
		/// <summary>
		/// Mirrors module0ToggleButton_Clicked for module 1, with toggleModule0 as the other
		/// button.
		/// </summary>
		private void module1ToggleButton_Clicked(object sender, RoutedEventArgs e)
		{
			var monitorFeature = this.DataContext as MonitorFeature;
			var pressedButton = sender as System.Windows.Controls.Primitives.ToggleButton;
			var otherButton = toggleModule0;

			if (pressedButton.IsChecked.Value)
			{
				monitorFeature.Module = 1;
				otherButton.IsChecked = false;
				DataContext = null;
				DataContext = monitorFeature;
			}
			else
			{
				pressedButton.IsChecked = true;
			}
		}

		#endregion

	}
}
