/*
 * Keeps MetersChannels in step with the AdauBasedChannelMeter items among the channels of every
 * module of an AdauBased data context. Other channel types are skipped. On a data-context change,
 * it unhooks the old modules' channel collections, clears the list, then hooks each new module and
 * copies in its meters. Later Add, Remove and Reset notifications are applied on the dispatcher
 * thread. A button handler starts impedance learning on the model.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

using DalroVio.Audio.Controls;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Collections.ObjectModel;
using DalroVio.Mathematics;


namespace DalroVio.Audio.Models.Adau.UI.OttoCanali {
	/// <summary>
	/// Interaction logic for OttocanaliGeneralDetailsControl.xaml
	/// </summary>
	public partial class OttocanaliGeneralDetailsControl : UserControl {

		public static readonly DependencyProperty MetersChannelsProperty =
			DependencyProperty.Register("MetersChannels", typeof(SimpleObservableCollection<AdauBasedChannelMeter>), typeof(OttocanaliGeneralDetailsControl));

		public SimpleObservableCollection<AdauBasedChannelMeter> MetersChannels {
			get { return (SimpleObservableCollection<AdauBasedChannelMeter>)GetValue(MetersChannelsProperty); }
			set { SetValue(MetersChannelsProperty, value); }
		}

		public OttocanaliGeneralDetailsControl() {
			InitializeComponent();


			DataContextChanged += OnDataContextChanged;

			// The list must exist before the first DataContextChanged runs, since that handler
			// clears it.
			MetersChannels = new SimpleObservableCollection<AdauBasedChannelMeter>();
		}


		private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
			var oldModel = e.OldValue as AdauBased;
			var newModel = e.NewValue as AdauBased;
			if (oldModel != null) {
				foreach (var module in oldModel.Modules) {
					module.Channels.CollectionChanged -= OnChannelsCollectionChanged;
				}
			}
			MetersChannels.Clear();
			if (newModel != null) {
				foreach (var module in newModel.Modules) {
					module.Channels.CollectionChanged += OnChannelsCollectionChanged;
					foreach (var channel in module.Channels) {
						if (channel is AdauBasedChannelMeter) {
							AddChannel((AdauBasedChannelMeter)channel);
						}
					}
				}
			}
		}

		/// <summary>
		/// Only AdauBasedChannelMeter items take part. Other channels in a notification are
		/// ignored.
		/// </summary>
		private void OnChannelsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			var notifier = new Action(() => {
				switch (e.Action) {

					case NotifyCollectionChangedAction.Add:
						foreach (var newItem in e.NewItems) {
							if (newItem is AdauBasedChannelMeter) {
								MetersChannels.Add((AdauBasedChannelMeter)newItem);
							}
						}
						break;
					case NotifyCollectionChangedAction.Remove:
						foreach (var newItem in e.OldItems) {
							if (newItem is AdauBasedChannelMeter) {
								MetersChannels.Remove((AdauBasedChannelMeter)newItem);
							}
						}
						break;
					// Reset removes the sender module's meters and then re-adds the meter items now
					// in the sender.
					case NotifyCollectionChangedAction.Reset:
						foreach (var model in (DataContext as AdauBased).Modules) {
							if (model.Channels == sender) {
								// ToArray takes a snapshot so meters can be removed during the
								// loop. A meter belongs to the reset module when its Module.Index
								// equals that module's Index.
								foreach (var channel in MetersChannels.ToArray()) {
									if (channel.Module.Index == model.Index) {
										MetersChannels.Remove(channel);
									}
								}
								// Meters are re-read from the matched module itself, so they are
								// appended at the end of MetersChannels after the other modules'
								// meters.
								foreach (var item in model.Channels) {
									if (item is AdauBasedChannelMeter) {
										MetersChannels.Add((AdauBasedChannelMeter)item);
									}
								}
								break;
							}
						}
						break;

				}
			});

			// Off the dispatcher thread, the update is queued at Background priority so that the
			// list is changed only on the dispatcher thread.
			if (Dispatcher.Thread == System.Threading.Thread.CurrentThread) {
				notifier();
				return;
			}
			Dispatcher.BeginInvoke(notifier, DispatcherPriority.Background);
		}


		/// <summary>
		/// Does nothing unless the data context is an AdauBased model.
		/// </summary>
		private void OnButtonRefreshReferenceImpedanceClick(object sender, RoutedEventArgs e) {
			var amp = this.DataContext as AdauBased;
			if (amp != null) {
				amp.ImpedanceStartLearning();
			}
		}

		/// <summary>
		/// Follows the same thread rule as the change handler: the meter is added at once on the
		/// dispatcher thread, and queued at Background priority otherwise.
		/// </summary>
		private void AddChannel(AdauBasedChannelMeter item) {
			Action append = () => {
				MetersChannels.Add(item);
			};

			if (Dispatcher.Thread == System.Threading.Thread.CurrentThread) {
				append();
				return;
			}
			Dispatcher.BeginInvoke(append, DispatcherPriority.Background);
		}
	}
}
