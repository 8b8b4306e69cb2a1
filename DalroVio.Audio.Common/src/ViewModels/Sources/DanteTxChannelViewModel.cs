/*
 * Represents one Dante transmit channel of a Dante source wrapper. It shows the channel label, or
 * a localized placeholder when the label is empty. It counts as selected when the wrapper's tapped
 * channel and tapped device match this channel's label and its parent device's name, and it
 * mirrors the wrapper's error status. It listens to the channel for Label changes and to the
 * wrapper for tapping changes, recomputing only the affected values. Patch asks the wrapper to tap
 * this channel on a background task, guarded by IsPatching.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Common.Wrappers;
using DalroVio.BaseImplementations;
using DalroVio.Windows.Globalization;
using DalroVio.Wrapper.Audinate.Models;
using DalroVio.Wrapper.Audinate.Enums;

namespace DalroVio.Audio.Common.ViewModels.Sources
{
	public class DanteTxChannelViewModel : DisposablePropertyChangedBase, IBaseDanteItemViewModel
	{
		#region Properties

		private string m_description;
		private string m_errorDescription;
        private StatusSeverity m_errorStatus;
		private bool m_isPatching;
        private bool m_isSelected;

        public bool IsSelected
        {
            get { return m_isSelected; }
            private set
            {
                if (m_isSelected == value)
                    return;
                m_isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

		public TxChannel Model { get; private set; }

		public DanteSourceWrapper Source { get; private set; }

		public String Description
		{
			get { return m_description; }
			set
			{
				if (m_description == value)
					return;
				m_description = value;
				OnPropertyChanged("Description");
			}
		}

		/// <summary>
		/// True from the start of Patch until the background request returns.
		/// </summary>
		public Boolean IsPatching
		{
			get { return m_isPatching; }
            private set
            {
                if (m_isPatching == value)
                    return;
                m_isPatching = value;
                OnPropertyChanged("IsPatching");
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

		#endregion // Properties

		#region Ctors

		public DanteTxChannelViewModel(TxChannel channel, DanteSourceWrapper danteSource)
		{
			Source = danteSource;
			Model = channel;
			// Both subscriptions must be undone in DisposeManagedResources; otherwise the channel
			// and wrapper keep this view model alive.
			Model.PropertyChanged += Model_PropertyChanged;
			Source.PropertyChanged += Source_PropertyChanged;

			UpdateIsSelected();
			UpdateDescription();
			UpdateErrorStatus();
		}

		#endregion // Ctors

		#region Event Handlers

		private void Source_PropertyChanged(Object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
                // TappedChannel affects only selection, TappingStatus affects only error status,
                // and TappedDevice affects both.
                case "TappedChannel":
                    UpdateIsSelected();
					break;
                case "TappedDevice":
                    UpdateIsSelected();
					UpdateErrorStatus();
					break;
				case "TappingStatus":
					UpdateErrorStatus();
					break;
			}
		}

		private void Model_PropertyChanged(Object sender, PropertyChangedEventArgs e)
		{
			// A label change affects the description and also selection, since selection compares
			// labels.
			if (e.PropertyName == "Label")
			{
				UpdateIsSelected();
				UpdateDescription();
			}
		}

		#endregion // Event Handlers

		#region Overrides

		protected override void DisposeManagedResources()
		{
			Model.PropertyChanged -= Model_PropertyChanged;
			Source.PropertyChanged -= Source_PropertyChanged;

			base.DisposeManagedResources();
		}

		#endregion // Overrides

		#region Methods

        public void Patch()
        {
			// This guard keeps a second call from starting another request while one is in flight.
			// The check and the set are not atomic, so the guard holds for calls made from one
			// thread.
			if (IsPatching)
				return;
			IsPatching = true;
			// The patch request runs off the calling thread. IsPatching is cleared from the worker
			// thread, so its change notification is raised there.
			Task.Factory.StartNew(() =>
			{
                // The request carries the channel label and the parent device name, the same pair
                // that UpdateIsSelected compares against.
                Source.Patch(new PatchingData(Model.Label, Model.Parent.Name));
				IsPatching = false;
			});
        }

		public void UpdateDescription()
		{
			// For a label "Out 1", Description is "Out 1"; for a null or empty label, it is "- ",
			// the localized None text, then " -".
			Description = !String.IsNullOrEmpty(Model.Label) ? Model.Label : "- " + LocalizationManager.GetResource<String>(AudioCommonTextKeys.None) + " -";
		}

		public void UpdateErrorStatus()
		{
			String statusText;
            // The status describes the whole source, so every channel view model of one wrapper
            // shows the same severity and text.
            ErrorStatus = Source.GetErrorStatus(out statusText);
            ErrorDescription = statusText;
		}

		/// <summary>
		/// Updates whether the resource this source represents is the one in use by the underlying source.
		/// </summary>
		public void UpdateIsSelected()
		{
			// Both parts must match, so a channel with the same label on another device is not
			// selected. Model.Parent must be non-null here.
			IsSelected = (Source.TappedChannel == Model.Label && 
                Source.TappedDevice == Model.Parent.Name);
		}

		#endregion // Methods
	}
}
