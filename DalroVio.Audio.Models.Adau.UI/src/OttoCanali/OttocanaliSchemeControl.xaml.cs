/*
 * Copies the bound module (the DataContext) into its own Configuration, OutChannels and
 * InEqualizers properties so the XAML binds to stable per-control values. When the DataContext
 * changes, it unsubscribes from the old module, clears everything, copies the new module's current
 * items and then subscribes to its changes. Module events can arrive on other threads, so each
 * update runs right away on the UI thread or is queued with Dispatcher.BeginInvoke at Background
 * priority. Queued updates therefore apply later and in dispatch order.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Audio.Models.Adau.Base.InputEqualizer;
using DalroVio.Collections.ObjectModel;

namespace DalroVio.Audio.Models.Adau.UI.OttoCanali {
	/// <summary>
	/// Interaction logic for OttocanaliSchemeControl.xaml
	/// </summary>
	public partial class OttocanaliSchemeControl : UserControl {
		/// <summary>
		/// These are registered with no default value, so the constructor supplies the collections.
		/// </summary>
		public static readonly DependencyProperty ConfigurationProperty = DependencyProperty.Register(nameof(Configuration), typeof(AdauBasedConfig), typeof(OttocanaliSchemeControl));
		public static readonly DependencyProperty OutChannelsProperty = DependencyProperty.Register(nameof(OutChannels), typeof(SimpleObservableCollection<AdauBasedChannel>), typeof(OttocanaliSchemeControl));
		public static readonly DependencyProperty InEqualizersProperty = DependencyProperty.Register(nameof(InEqualizers), typeof(SimpleObservableCollection<AdauBasedInputEqualizer>), typeof(OttocanaliSchemeControl));

		public AdauBasedConfig Configuration
		{
			get { return (AdauBasedConfig) GetValue(ConfigurationProperty); }
			set { SetValue(ConfigurationProperty, value); }
		}

		public SimpleObservableCollection<AdauBasedChannel> OutChannels
		{
			get { return (SimpleObservableCollection<AdauBasedChannel>) GetValue(OutChannelsProperty); }
			set { SetValue(OutChannelsProperty, value); }
		}

		public SimpleObservableCollection<AdauBasedInputEqualizer> InEqualizers
		{
			get { return (SimpleObservableCollection<AdauBasedInputEqualizer>) GetValue(InEqualizersProperty); }
			set { SetValue(InEqualizersProperty, value); }
		}

		public OttocanaliSchemeControl() {
			InitializeComponent();
			DataContextChanged += OnDataContextChanged;

			// Each control gets its own collections here; a default value in the metadata would be
			// one instance shared by all controls.
			OutChannels = new SimpleObservableCollection<AdauBasedChannel>();
			InEqualizers = new SimpleObservableCollection<AdauBasedInputEqualizer>();
		}

		/// <summary>
		/// A DataContext that is not an AdauBasedModule is treated like null: the mirrors are
		/// cleared and nothing is subscribed.
		/// </summary>
		void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
			var oldModule = e.OldValue as AdauBasedModule;
			var module = e.NewValue as AdauBasedModule;

			if (oldModule is not null) {
				oldModule.PropertyChanged -= OnModulePropertyChanged;
				oldModule.Channels.CollectionChanged -= OnChannelsCollectionChanged;
				oldModule.InputEqualizers.CollectionChanged -= OnInputEqualizersCollectionChanged;
			}

			// The reset comes before the refill so no items or configuration from the previous
			// module remain.
			Configuration = AdauBasedConfig.Undefined;
			OutChannels.Clear();
			InEqualizers.Clear();

			if (module is not null) {
				SetConfig(module.Architecture);

				// The handler is attached before the copy loop, so items added after this point
				// arrive through the event.
				module.Channels.CollectionChanged += OnChannelsCollectionChanged;
				foreach (AdauBasedChannel channel in module.Channels)
					AddItem(channel);

				module.InputEqualizers.CollectionChanged += OnInputEqualizersCollectionChanged;
				foreach (AdauBasedInputEqualizer inEqualizer in module.InputEqualizers)
					AddItem(inEqualizer);

				module.PropertyChanged += OnModulePropertyChanged;
			}
		}

		void OnModulePropertyChanged(object sender, PropertyChangedEventArgs e) {
			if (e.PropertyName.Equals(nameof(AdauBasedModule.Architecture))) {
				var module = sender as AdauBasedModule;
				if (module is not null)
					SetConfig(module.Architecture);
			}
		}

		/// <summary>
		/// The local function captures config, so a queued call applies the value from the time of
		/// the call, not a later one.
		/// </summary>
		private void SetConfig(AdauBasedConfig config) {
			void Handler() => Configuration = config;
			if (Dispatcher.Thread == Thread.CurrentThread)
				Handler();
			else
				Dispatcher.BeginInvoke(Handler, DispatcherPriority.Background);
		}

		/// <summary>
		/// Input equalizers go to InEqualizers; anything else is cast to AdauBasedChannel, so
		/// callers must pass only these two types or the cast throws.
		/// </summary>
		private void AddItem(object item) {
			void Handler() {
				if (item is AdauBasedInputEqualizer)
					InEqualizers.Add((AdauBasedInputEqualizer) item);
				else
					OutChannels.Add((AdauBasedChannel) item);
			}
			if (Dispatcher.Thread == Thread.CurrentThread)
				Handler();
			else
				Dispatcher.BeginInvoke(Handler, DispatcherPriority.Background);
		}

		/// <summary>
		/// Add and Remove are mirrored item by item; other actions, such as Replace and Move,
		/// change nothing. The handler captures e, so a queued run sees the original event
		/// arguments.
		/// </summary>
		void OnInputEqualizersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			void Handler() {
				switch (e.Action) {
					case NotifyCollectionChangedAction.Add:
						foreach (object item in e.NewItems)
							InEqualizers.Add((AdauBasedInputEqualizer) item);
						break;

					case NotifyCollectionChangedAction.Remove:
						foreach (object item in e.OldItems)
							InEqualizers.Remove((AdauBasedInputEqualizer) item);
						break;

					case NotifyCollectionChangedAction.Reset:
						// DataContext is read when the handler runs, not when the event fired. The
						// sender check drops a queued Reset from a previous module's collection
						// after the context has moved on.
						var module = (AdauBasedModule) DataContext;
						// On Reset, only mirrored entries whose Module.Index matches the current
						// module are removed. ToArray takes a snapshot so removal does not change
						// the sequence being enumerated.
						if (module is not null && module.InputEqualizers == sender)
							foreach (AdauBasedInputEqualizer inEqualizer in InEqualizers.ToArray())
								if (inEqualizer.Module.Index == module.Index)
									InEqualizers.Remove(inEqualizer);
						break;
				}
			}
			if (Dispatcher.Thread == Thread.CurrentThread)
				Handler();
			else
				Dispatcher.BeginInvoke(Handler, DispatcherPriority.Background);
		}

		/// <summary>
		/// Mirrors channel changes into OutChannels with the same Add, Remove and Reset rules and
		/// the same thread handling as the input equalizer handler.
		/// </summary>
		void OnChannelsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			void Handler() {
				switch (e.Action) {
					case NotifyCollectionChangedAction.Add:
						foreach (object item in e.NewItems)
							OutChannels.Add((AdauBasedChannel) item);
						break;

					case NotifyCollectionChangedAction.Remove:
						foreach (object item in e.OldItems)
							OutChannels.Remove((AdauBasedChannel) item);
						break;

					case NotifyCollectionChangedAction.Reset:
						var module = (AdauBasedModule) DataContext;
						if (module is not null && module.Channels == sender)
							foreach (AdauBasedChannel channel in OutChannels.ToArray())
								if (channel.Module.Index == module.Index)
									OutChannels.Remove(channel);
						break;
				}
			}
			if (Dispatcher.Thread == Thread.CurrentThread)
				Handler();
			else
				Dispatcher.BeginInvoke(Handler, DispatcherPriority.Background);
		}
	}
}
