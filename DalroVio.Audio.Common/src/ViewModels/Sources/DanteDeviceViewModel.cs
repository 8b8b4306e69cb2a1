/*
 * Presents one Dante device's transmit channels as a bindable list of channel view models, each
 * tied to the same source wrapper. The constructor fills the list from the device's current
 * TxChannels and then keeps it in step through the device's channel added and removed events.
 * IsSelected tracks the wrapper's TappedDevice against the device name. IsVisible is true while at
 * least one channel view model exists. Disposing detaches the three handlers and disposes each
 * channel view model still in the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Events;
using DalroVio.Wrapper.Audinate;
using DalroVio.Wrapper.Audinate.Models;
using DalroVio.Wrapper.Audinate.Enums;
using DalroVio.Wrapper.Audinate.Events;
using DalroVio.Windows.Globalization;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Common.Wrappers;
using DalroVio.Audio.Common.Components;
using DalroVio.BaseImplementations;

namespace DalroVio.Audio.Common.ViewModels.Sources
{
	public class DanteDeviceViewModel : DisposablePropertyChangedBase, IBaseDanteItemViewModel
	{
		#region Fields

		private bool m_isSelected;
		private bool m_isVisible;

		#endregion 	// Fields

		#region Properties

		public bool IsSelected
		{ 
			get { return m_isSelected; }
			private set
			{
				// The equality guard means bindings are notified only on a real change, not on
				// every recompute.
				if (m_isSelected == value)
					return;
				m_isSelected = value;
				OnPropertyChanged("IsSelected");
			}
		}

		public bool IsVisible
		{
			get { return m_isVisible; }
			private set
			{
				if (m_isVisible == value)
					return;
				m_isVisible = value;
				OnPropertyChanged("IsVisible");
			}
		}

		public DanteDevice Model { get; private set; }

		public DanteSourceWrapper Source { get; private set; }

		public BindableCollection<DanteTxChannelViewModel> Channels { get; private set; }

		#endregion	// Properties

		#region Ctors

        public DanteDeviceViewModel(DanteDevice device, DanteSourceWrapper danteSource)
		{
			Source = danteSource;
            Model = device;
			Channels = new BindableCollection<DanteTxChannelViewModel>();

			Source.PropertyChanged += Source_PropertyChanged;

            Model.ChannelAdded += Model_ChannelAdded;
            Model.ChannelRemoved += Model_ChannelRemoved;

			// Notifications are off during the bulk add, so the view gets one Refresh reset
			// instead of one notification per channel.
			Channels.IsNotifying = false;
			foreach (TxChannel channel in Model.TxChannels)
				addChannel(channel);
			Channels.IsNotifying = true;
			Channels.Refresh();

			// Both flags are computed after the list is filled, because IsVisible needs the final
			// Count; for example, a device with zero TxChannels starts hidden.
			UpdateIsSelected();
			UpdateIsVisible();
		}

		#endregion // Ctors

        #region Event Handlers

        private void Source_PropertyChanged(Object sender, PropertyChangedEventArgs e)
		{
            if (e.PropertyName == "TappedDevice")
                UpdateIsSelected();
		}

        private void Model_ChannelRemoved(object sender, ValueEventArgs<BaseChannel> eventArgs)
		{
            // Channels of any other kind than TxChannel are ignored, so they change neither the
            // list nor visibility.
            if (eventArgs.Value as TxChannel == null)
                return;
            removeChannel(eventArgs.Value as TxChannel);

            // Visibility is recomputed after each change, so removing the last channel turns
            // IsVisible false and adding the first turns it true.
            UpdateIsVisible();
        }

        private void Model_ChannelAdded(object sender, ValueEventArgs<BaseChannel> eventArgs)
        {
            if (eventArgs.Value as TxChannel == null)
                return;
            addChannel(eventArgs.Value as TxChannel);

            UpdateIsVisible();
        }

        #endregion // Event Handlers

        #region Overrides

        protected override void DisposeManagedResources()
		{
            // Detaching stops the Source and the device model from holding this view model and
            // calling into it after disposal.
            Source.PropertyChanged -= Source_PropertyChanged;

            Model.ChannelAdded -= Model_ChannelAdded;
            Model.ChannelRemoved -= Model_ChannelRemoved;

			// Each channel view model holds its own subscriptions on the wrapper and its channel,
			// so each is disposed here.
			foreach (DanteTxChannelViewModel channelViewModel in Channels)
				channelViewModel.Dispose();

			base.DisposeManagedResources();
		}

		#endregion // Overrides

		#region Methods

		/// <summary>
		/// Updates whether the resource this device view model represents is the one in use by the underlying source.
		/// </summary>
		public void UpdateIsSelected()
		{
			// Plain string equality is ordinal, so a device whose name differs from TappedDevice
			// only in letter case is not selected.
			IsSelected = (Source.TappedDevice == Model.Name);
		}

		/// <summary>
		/// Updates whether the device groups itself should be visible when shown in the GUI.
		/// </summary>
		public void UpdateIsVisible()
		{
			IsVisible = Channels.Count > 0;
		}

		#endregion // Methods

		#region Helpers

        private void addChannel(TxChannel channel)
		{
            // Every channel view model shares this device's wrapper, so its selection follows the
            // wrapper's tapped channel and device.
            Channels.Add(new DanteTxChannelViewModel(channel, Source));
		}

        private void removeChannel(TxChannel channel)
		{
			// The match is by TxChannel reference; when no view model wraps the channel, nothing
			// is removed.
			DanteTxChannelViewModel channelViewModel = Channels.FirstOrDefault(x => x.Model == channel);
			
            if (channelViewModel == null)
				return;

			Channels.Remove(channelViewModel);
		}

		#endregion // Helpers
	}
}
