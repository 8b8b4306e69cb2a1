/*
 * Exposes every channel of every module of a DSP4 data context as one flat Channels collection for
 * binding. On each new DSP4 the collection is rebuilt and each channel's visibility component is
 * watched, and the previous DSP4's channels are unsubscribed. When a visibility EditableState
 * changes, PropertyChanged for Channels is raised again on the UI thread so bindings re-read the
 * collection.
 */
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities.Components;
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace DalroVio.Audio.Models.DSP4.UI
{
	public partial class LiveImpedanceChannels : UserControl, INotifyPropertyChanged
	{
		
		public SimpleObservableCollection<DSP4Channel> Channels { get; private set; }

		public LiveImpedanceChannels()
		{
			InitializeComponent();
			DataContextChanged += OnLiveImpedanceChannelsDataContextChanged;
		}

		private void OnLiveImpedanceChannelsDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Unsubscribing keeps channels of a replaced DSP4 from calling back into this control.
			if (e.OldValue is not null && e.OldValue is DSP4 oldDsp)
			{
				foreach (var module in oldDsp.Modules)
				{
					foreach (var channel in module.Channels)
					{
						channel.ChannelVisibility.PropertyChanged -= OnChannelVisibilityPropertyChanged;
					}
				}
			}

			if (e.NewValue is not null && e.NewValue is DSP4 newDsp)
			{
				Channels = new();
				foreach (var module in newDsp.Modules)
				{
					foreach (var channel in module.Channels)
					{
						channel.ChannelVisibility.PropertyChanged += OnChannelVisibilityPropertyChanged;
						Channels.Add(channel);
					}
				}
				OnPropertyChanged(nameof(Channels));
			}
		}

		private void OnChannelVisibilityPropertyChanged(object sender,PropertyChangedEventArgs e)
		{
			if (e.PropertyName.Equals(nameof(DalroVio.Entities.Components.Base.EditableComponent<LockingType>.EditableState)))
			{
				Action action = new(() =>
				{
					if (DataContext is not null && DataContext is DSP4 dsp4)
					{
						OnPropertyChanged(nameof(Channels));
					}
				});
				// Visibility changes may arrive off the UI thread; those are queued on the
				// dispatcher at Background priority instead of being raised directly.
				if (this.Dispatcher.Thread == Thread.CurrentThread)
					action();
				else
					this.Dispatcher.BeginInvoke(action, DispatcherPriority.Background);
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this,new PropertyChangedEventArgs(propertyName));
		}
	}
}
