/*
 * Extends the source wrapper view model for a Dante source. It lists a placeholder channel entry
 * first, then every device known to the DanteApiManager singleton, and tracks whether the block is
 * in a Dante session. OnModelAssigned creates that list, subscribes to the manager's start, stop
 * and device events and fills it. The constructor also watches the block's root entity for
 * IsLinked and its DanteName component for RemoteState. Each of these signals recomputes
 * IsDanteSession, while model changes to TappingStatus or TappedDevice refresh ErrorStatus and
 * ErrorDescription. DisposeComponents removes these subscriptions and disposes every list entry.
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
using DalroVio.Audio.Common.Interfaces;

namespace DalroVio.Audio.Common.ViewModels.Sources
{
	public class DanteSourceWrapperViewModel : SourceWrapperViewModel
	{
		#region Fields

		private string m_errorDescription;
        private bool m_isDanteSession;
		private StatusSeverity m_errorStatus;

		#endregion // Fields

		#region Properties

		/// <summary>
		/// The list mixes types: the first entry is a DanteTxChannelViewModel and the rest are
		/// DanteDeviceViewModel instances, so device lookups filter with OfType.
		/// </summary>
		public BindableCollection<IBaseDanteItemViewModel> DanteDevices { get; private set; }

        public bool IsDanteSession
        {
            get { return m_isDanteSession; }
            private set
            {
                if (m_isDanteSession == value)
                    return;
                m_isDanteSession = value;
                OnPropertyChanged("IsDanteSession");
            }
        }

		/// <summary>
		/// Gets the error status according to the source's process state.
		/// </summary>
		public StatusSeverity ErrorStatus
		{
			get { return m_errorStatus; }
			private set
			{
				if (m_errorStatus == value)
					return;
				m_errorStatus = value;
				OnPropertyChanged("ErrorStatus");
			}
		}

		/// <summary>
		/// Gets the detailed error information for the current source process state.
		/// </summary>
		public String ErrorDescription
		{
			get { return m_errorDescription; }
			private set
			{
				if (m_errorDescription == value)
					return;
				m_errorDescription = value;
				OnPropertyChanged("ErrorDescription");
			}
		}

        public new DanteSourceWrapper Model
        {
            get { return (DanteSourceWrapper)base.Model; }
        }

		#endregion // Properties

		#region Ctors

		public DanteSourceWrapperViewModel(DanteSourceWrapper wrapper, SourceBlock block) :
            base(wrapper, block)
		{
            // The root entity affects the session state only when it implements IProvideDanteInfo.
            // It is then expected to also implement INotifyPropertyChanged, because the cast
            // result is used directly.
            IProvideDanteInfo danteInfo = SourceBlock.RootEntity as IProvideDanteInfo;
			if (danteInfo != null)
			{
                (danteInfo as INotifyPropertyChanged).PropertyChanged += RootEntity_PropertyChanged;
                // DanteName may be null, in which case only the link state is watched here.
                RemoteComponent<string> name = danteInfo.DanteName;
                if (name != null)
                    name.PropertyChanged += Name_PropertyChanged;
			}
		}

		#endregion // Ctors

		#region Event Handlers

		private void DanteApiManager_Started(object sender, ValueEventArgs<string[]> eventargs)
		{
            // Starting or stopping the manager flips its Active flag, which gates the whole
            // session check.
            UpdateIsDanteSession();
		}

		private void DanteApiManager_Stopped(object sender, EventArgs eventargs)
		{
            UpdateIsDanteSession();
		}

        private void RootEntity_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsLinked")
                UpdateIsDanteSession();
        }

        private void Name_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "RemoteState")
                UpdateIsDanteSession();
        }

		private void DanteApiManager_DanteDeviceAdded(object sender, ValueEventArgs<DanteDevice> eventArgs)
		{
			addDevice(eventArgs.Value);
            // A device arriving or leaving can make the remote Dante name match or stop matching a
            // listed device.
            UpdateIsDanteSession();
		}

		private void DanteApiManager_DanteDeviceRemoved(object sender, ValueEventArgs<DanteDevice> eventArgs)
		{
			removeDevice(eventArgs.Value);
            UpdateIsDanteSession();
		}

		protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only these two model properties affect the error text; every change still reaches
			// the base handler afterwards.
			if (e.PropertyName == "TappingStatus" ||
                e.PropertyName == "TappedDevice")
				UpdateErrorStatus();

			base.OnModelPropertyChanged(sender, e);
		}

		#endregion // Event Handlers

		#region Methods

        /// <summary>
        /// Reads DanteDevices, which is created only in OnModelAssigned, so the list must already
        /// exist when this runs.
        /// </summary>
        public void UpdateIsDanteSession()
        {
            // A session needs all of these: the manager is active, the block is linked, the root
            // provides a non-null DanteName, and some listed device's Name equals its RemoteState.
            // For example, with RemoteState "A" and devices "A" and "B" listed, the result is
            // true. Once the manager stops, the result is false whatever the names are.
            if (DanteApiManager.Instance.Active && SourceBlock.IsLinked())
            {
                IProvideDanteInfo danteInfo = SourceBlock.RootEntity as IProvideDanteInfo;
                RemoteComponent<String> dante = null;
                if (danteInfo != null)
                    dante = danteInfo.DanteName;
                // OfType skips the placeholder channel entry, so only real devices can match.
                if (dante != null && DanteDevices.OfType<DanteDeviceViewModel>().Any(x => x.Model.Name == dante.RemoteState))
                    IsDanteSession = true;
                else
                    IsDanteSession = false;
            }
            else
                IsDanteSession = false;
        }


		#endregion // Methods

		#region Helpers

		private void addDevice(DanteDevice device)
		{
            // Each device view model shares this view model's Dante wrapper, so device selection
            // follows its TappedDevice.
            DanteDevices.Add(new DanteDeviceViewModel(device, Model));
		}

        private void removeDevice(DanteDevice device)
        {
            // The match is by DanteDevice reference; a removal event for a device not in the list
            // is ignored.
            DanteDeviceViewModel deviceViewModel = DanteDevices.OfType<DanteDeviceViewModel>().FirstOrDefault(x => x.Model == device);
            if (deviceViewModel == null)
                return;

            DanteDevices.Remove(deviceViewModel);
        }
		/// <summary>
		/// Severity and text come together from the wrapper's GetErrorStatus through the out
		/// parameter and are stored as a pair. The method is virtual, so derived view models may
		/// produce them differently.
		/// </summary>
		protected virtual void UpdateErrorStatus()
		{
			String statusText;
            ErrorStatus = Model.GetErrorStatus(out statusText);
            ErrorDescription = statusText;
		}

		#endregion // Helpers

		#region Overrides (Exporter)

		protected override void DisposeComponents()
		{
            IProvideDanteInfo danteInfo = SourceBlock.RootEntity as IProvideDanteInfo;
            if (danteInfo != null)
            {
                (danteInfo as INotifyPropertyChanged).PropertyChanged -= RootEntity_PropertyChanged;
                RemoteComponent<string> name = danteInfo.DanteName;
                if (name != null)
                    name.PropertyChanged -= Name_PropertyChanged;
            }

            // The singleton manager outlives this view model, so without these removals it would
            // keep this instance alive and keep invoking its handlers.
            DanteApiManager.Instance.Started -= DanteApiManager_Started;
            DanteApiManager.Instance.Stopped -= DanteApiManager_Stopped;
			DanteApiManager.Instance.DanteDeviceAdded -= DanteApiManager_DanteDeviceAdded;
			DanteApiManager.Instance.DanteDeviceRemoved -= DanteApiManager_DanteDeviceRemoved;
			// This disposes the placeholder channel entry as well as the device entries.
			foreach (IBaseDanteItemViewModel deviceViewModel in DanteDevices)
				deviceViewModel.Dispose();

			base.DisposeComponents();
		}

		protected override void OnModelAssigned()
		{
			base.OnModelAssigned();

			DanteDevices = new BindableCollection<IBaseDanteItemViewModel>();

			DanteApiManager.Instance.Started += DanteApiManager_Started;
			DanteApiManager.Instance.Stopped += DanteApiManager_Stopped;
			DanteApiManager.Instance.DanteDeviceAdded += DanteApiManager_DanteDeviceAdded;
			DanteApiManager.Instance.DanteDeviceRemoved += DanteApiManager_DanteDeviceRemoved;

			// Notifications are suspended for the bulk fill and replaced by one Refresh at the
			// end.
			DanteDevices.IsNotifying = false;
			// The placeholder entry, built on TxChannel.Empty, is always placed ahead of the
			// devices.
			DanteDevices.Add(new DanteTxChannelViewModel(TxChannel.Empty, Model));
			foreach (DanteDevice device in DanteApiManager.Instance.Devices)
				addDevice(device);
			DanteDevices.IsNotifying = true;
			DanteDevices.Refresh();

			// Session and error state are computed only after the list is complete, since the
			// session check searches it.
			UpdateIsDanteSession();
			UpdateErrorStatus();
		}

		#endregion // Overrides (Exporter)
    }
}
