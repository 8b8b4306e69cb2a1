/*
 * Code-behind for a view whose data context is an AdauBasedOutputEqualizer. It shows that
 * equalizer's filters in a read-only editable list, and shows the output equalizers of every other
 * channel on the same device as wrappers. Each wrapper's magnitude and phase visibility is
 * remembered per channel GlobalIndex, so switching away and back restores it. Changes to the
 * filter collection are mirrored into the editable list on the UI thread. CanSetLastEqPoints is
 * narrowed to when the enclosing tabs actually show this equalizer.
 */
namespace DalroVio.Audio.Models.Adau.UI.Base
{
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.Linq;
	using System.Threading;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Threading;
	using Caliburn.Micro;
	using DalroVio.Audio.Common.Equalizers;
	using DalroVio.Audio.Common.Equalizers.Interfaces;
	using DalroVio.Audio.Controls;
	using DalroVio.Audio.Models.Adau.Base;
	using DalroVio.Audio.Models.Adau.Base.OutputEqualizer;
	using DalroVio.Audio.Models.Equalizers;
	using DalroVio.Collections.ObjectModel;
	using DalroVio.Controls;
	using DalroVio.Extensions;
	using DalroVio.MVVM.Windows.Interfaces;
	using DalroVio.Windows;

	public partial class OutputEqualizerControl
	{
		/// <summary>
		/// Shared empty view: the default of EditableCollection, and shown whenever no valid
		/// equalizer is bound.
		/// </summary>
		private static readonly SimpleReadOnlyObservableCollection<AdauBasedOutputEqualizerFilter> m_EditableEmptyCollection =
			new SimpleObservableCollection<AdauBasedOutputEqualizerFilter>().AsReadOnlyObservable();

		/// <summary>
		/// Backing list for the bound equalizer's filters, exposed only through a read-only view.
		/// </summary>
		private readonly SimpleObservableCollection<AdauBasedOutputEqualizerFilter> m_EditableCollection;

		private readonly SimpleObservableCollection<EqualizerWrapper> m_Equalizers;

		/// <summary>
		/// Keyed by channel GlobalIndex; the stored lists hold the same wrapper objects shown for
		/// that channel, so visibility toggles made while a channel is shown are reflected in its
		/// entry too.
		/// </summary>
		private readonly Dictionary<int, List<EqualizerWrapper>> m_WrapperBackup;

		/// <summary>
		/// Registered read-only, so only code holding the key (this class and subclasses via the
		/// protected setter) can change it.
		/// </summary>
		private static readonly DependencyPropertyKey EditableCollectionKey =
			DependencyProperty.RegisterReadOnly(nameof(EditableCollection),
				typeof(SimpleReadOnlyObservableCollection<AdauBasedOutputEqualizerFilter>), typeof(OutputEqualizerControl),
				new UIPropertyMetadata(m_EditableEmptyCollection));

		public static readonly DependencyProperty EditableCollectionProperty = EditableCollectionKey.DependencyProperty;

		public SimpleReadOnlyObservableCollection<AdauBasedOutputEqualizerFilter> EditableCollection
		{
			get => (SimpleReadOnlyObservableCollection<AdauBasedOutputEqualizerFilter>) GetValue(EditableCollectionProperty);
			protected set => SetValue(EditableCollectionKey, value);
		}

		/// <inheritdoc />
		public OutputEqualizerControl()
		{
			this.InitializeComponent();
			m_EditableCollection = new SimpleObservableCollection<AdauBasedOutputEqualizerFilter>();
			m_Equalizers = new SimpleObservableCollection<EqualizerWrapper>();
			m_WrapperBackup = new Dictionary<int, List<EqualizerWrapper>>();

			this.DataContextChanged += OnDataContextChanged;


			this.ChartInfoTooltip.RegisterChartInfoProvider(this.rulerOctavesScale, "Freq.: {{X}}Hz", 0);
			this.ChartInfoTooltip.RegisterChartInfoProvider(this.rulerMagnitudeScale, "Mag.: {{Y}}dB", 1);
			this.ChartInfoTooltip.RegisterChartInfoProvider(this.rulerPhaseScale, "Phase: {{Y}}°", 0);
		}

		/// <inheritdoc />
		protected override bool CanSetLastEqPoints(IEqualizer equalizer, bool needLoadEvents, bool needUnloadEvents)
		{
			var retVal = base.CanSetLastEqPoints(equalizer, needLoadEvents, needUnloadEvents);
			var tabControl = VisualTreeHelper.FindParent<TabControl>(this, null, -1);

			if (tabControl == null)
			{
				return retVal;
			}

			// The nearest TabControl ancestor must have the equalizer's Parent as its selected
			// content.
			retVal &= tabControl.SelectedContent == equalizer.Parent;

			// An outer TabControl, if any, must in turn have the inner one selected.
			var modulesTabControl = VisualTreeHelper.FindParent<TabControl>(tabControl, null, -1);

			if (modulesTabControl == null)
			{
				return retVal;
			}

			retVal &= modulesTabControl.SelectedContent == tabControl;

			// Tab checks only gate loading: with needLoadEvents false this returns true even when
			// the base check failed.
			return !needLoadEvents || retVal;
		}

		private void OnDataContextChanged(object sender,
			DependencyPropertyChangedEventArgs e)
		{
			// Detach from the old equalizer and snapshot its wrappers before the lists are cleared
			// below.
			if (e.OldValue is AdauBasedOutputEqualizer oldEqualizer)
			{
				oldEqualizer.Layer.Filters.CollectionChanged -= OnFiltersCollectionChanged;
				this.UnloadEqualizerEvents(oldEqualizer);

				var channel = oldEqualizer.Channel;

				if (channel == null)
				{
					return;
				}

				this.UpdateEqualizersWrapper(channel.GlobalIndex, replace: true);
			}

			// Reset to empty views first, so nothing stale remains if the new context is not an
			// equalizer or lacks a channel, module or device.
			this.EditableCollection = m_EditableEmptyCollection;
			this.OtherEqualizersCollection = EqualizersEmptyCollection;
			m_EditableCollection.Clear();
			m_Equalizers.Clear();

			if (!(e.NewValue is AdauBasedOutputEqualizer newEqualizer))
			{
				return;
			}

			var channelValue = newEqualizer.Channel;

			if (channelValue == null)
			{
				return;
			}

			var moduleValue = channelValue.Module;

			if (moduleValue == null)
			{
				return;
			}

			var deviceValue = moduleValue.Device;

			if (deviceValue == null)
			{
				return;
			}
			// Walks every module's channels on the device, skipping only the bound channel itself.
			foreach (var module in deviceValue.Modules)
			{
				foreach (var channel in module.Channels)
				{
					if (channel == channelValue)
					{
						continue;
					}

					m_Equalizers.Add(new EqualizerWrapper(channel.OutputEqualizer, false, false, true));
				}
			}

			// OfType copies only AdauBasedOutputEqualizerFilter items; filters of other types are
			// not listed.
			foreach (var filter in newEqualizer.Layer.Filters.OfType<AdauBasedOutputEqualizerFilter>())
			{
				m_EditableCollection.Add(filter);
			}

			this.EditableCollection = m_EditableCollection.AsReadOnlyObservable();
			this.OtherEqualizersCollection = m_Equalizers.AsReadOnlyObservable();

			// Must run after m_Equalizers is filled, since it copies visibility onto these new
			// wrappers or records them as the first backup.
			this.UpdateEqualizersWrapper(channelValue.GlobalIndex);

			// Subscribing after the initial copy keeps existing filters from being added twice.
			newEqualizer.Layer.Filters.CollectionChanged += OnFiltersCollectionChanged;

			this.SetLastEqPoints(true, false);
		}

		private void UpdateEqualizersWrapper(int channelIndex, bool replace = false)
		{
			if (replace)
			{
				// Overwrites any earlier entry with the current wrapper objects.
				m_WrapperBackup[channelIndex] = new List<EqualizerWrapper>(m_Equalizers.ToArray());

				return;
			}

			// Matches by Equalizer reference; for example, a stored wrapper whose equalizer is now
			// the bound channel's own finds no match and is ignored.
			if (m_WrapperBackup.TryGetValue(channelIndex, out var wrappers))
			{
				foreach (var wrapper in wrappers)
				{
					foreach (var equalizer in m_Equalizers)
					{
						if (wrapper.Equalizer != equalizer.Equalizer)
						{
							continue;
						}

						equalizer.IsMagnitudeVisible = wrapper.IsMagnitudeVisible;
						equalizer.IsPhaseVisible = wrapper.IsPhaseVisible;

						break;
					}
				}
			}
			else
			{
				m_WrapperBackup.Add(channelIndex, new List<EqualizerWrapper>(m_Equalizers.ToArray()));
			}
		}

		private void OnFiltersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			System.Action handler = () =>
			{
				switch (e.Action)
				{
					case NotifyCollectionChangedAction.Add:
					{
						foreach (var newItem in e.NewItems)
						{
							m_EditableCollection.Add((AdauBasedOutputEqualizerFilter) newItem);
						}

						break;
					}
					case NotifyCollectionChangedAction.Remove:
					{
						foreach (var oldItem in e.OldItems)
						{
							m_EditableCollection.Remove((AdauBasedOutputEqualizerFilter) oldItem);
						}

						break;
					}
					case NotifyCollectionChangedAction.Reset:
					{
						// Reset rebuilds the list from the model's complete filter collection.
						var model = this.DataContext as AdauBasedOutputEqualizer;

						m_EditableCollection.Clear();

						if (model != null)
						{
							foreach (var filter in model.Layer.Filters)
							{
								var backingModel = (AdauBasedOutputEqualizerFilter) filter;
								m_EditableCollection.Add(backingModel);
							}
						}

						break;
					}
				}

				// Assigning a fresh view raises the property change so bindings pick up the edited
				// list.
				this.EditableCollection = m_EditableCollection.AsReadOnlyObservable();
			};

			// On the UI thread the change applies at once; otherwise it is queued at Background
			// priority and applies after this event returns.
			if (this.Dispatcher.Thread == Thread.CurrentThread)
			{
				handler();
			}
			else
			{
				this.Dispatcher.BeginInvoke(handler, DispatcherPriority.Background);
			}
		}

	    private void OnRulerBarClicked(object sender, MouseButtonEventArgs e)
            {
                // Opens the range settings window seeded with the current magnitude and phase
                // bounds.
                var viewModel = new RangeSettingsViewModel(this.MagnitudeBounds, this.PhaseBounds, 8, 6, 9, true);
                IoC.Get<IWindowManagerEx>().ShowViewFromViewModel(this, viewModel, null, null, true);
            }
	}
}
