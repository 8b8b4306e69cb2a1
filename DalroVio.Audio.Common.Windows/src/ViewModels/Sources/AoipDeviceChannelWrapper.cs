using System;
using System.ComponentModel;
using System.Linq;
using DalroVio.Wrapper.Audinate;
using DalroVio.Wrapper.Audinate.Models;
using DalroVio.BaseImplementations;

namespace DalroVio.Audio.Common.Windows.ViewModels.Sources
{
	/// <summary>
	/// Represents a Aoip device channel in the Aoip device patcher.
	/// </summary>
	public class AoipDeviceChannelWrapper : ChildBase<AoipDeviceWrapper>
	{
		#region Fields
		private readonly Int32? m_flowChannelIndex;
		private readonly TxChannel m_txChannel;

		private Boolean m_canBeDeleted;
		private String? m_description;
		private Boolean m_isEditing;
		private Boolean m_isPatched;
		#endregion

		#region Properties
		/// <summary>
		/// Indicates whether this channel can be deleted or not.
		/// </summary>
		public Boolean CanBeDeleted
		{
			get => m_canBeDeleted;
			private set
			{
				if (m_canBeDeleted == value)
				{
					return;
				}

				m_canBeDeleted = value;
				OnPropertyChanged(nameof(CanBeDeleted));
			}
		}

		/// <summary>
		/// Gets the description of this channel.
		/// </summary>
		public String? Description
		{
			get => m_description;
			private set
			{
				if (m_description == value)
				{
					return;
				}

				m_description = value;
				OnPropertyChanged(nameof(Description));
			}
		}

		/// <summary>
		/// Indicates whether this channel is editable.
		/// </summary>
		public Boolean IsEditable => Parent!.IsEditable && m_txChannel?.CreatedByUser == true;

		/// <summary>
		/// Indicates whether this channel label is in edit state.
		/// </summary>
		public Boolean IsEditing
		{
			get => m_isEditing;
			set
			{
				if (m_isEditing == value)
				{
					return;
				}

				m_isEditing = value;
				OnPropertyChanged(nameof(IsEditing));
			}
		}

		/// <summary>
		/// Indicates whether this channel is the patched or not.
		/// </summary>
		public Boolean IsPatched
		{
			get => m_isPatched;
			private set
			{
				if (m_isPatched == value)
				{
					return;
				}

				m_isPatched = value;
				OnPropertyChanged(nameof(IsPatched));
				// The parent device combines the patched state of its channels, so it must be told
				// each time this value changes.
				Parent!.UpdateIsPatched();
			}
		}
		#endregion Properties

		/// <summary>
		/// Creates a new instance of <see cref="AoipDeviceChannelWrapper"/>.
		/// </summary>
		private AoipDeviceChannelWrapper(AoipDeviceWrapper parent)
		{
			// Listen for changes in parent to update CanBeDeleted
			Parent = parent;
			// These handlers keep CanBeDeleted and IsPatched in step with the parent device, the
			// patcher and the sibling list, and are removed again in DisposeManagedResources.
			parent.PropertyChanged += parent_PropertyChanged;
			parent.Parent!.PropertyChanged += patcher_PropertyChanged;
			// Adding or removing any sibling can change which channel is last, so deletability is
			// checked again.
			parent.Channels.CollectionChanged += channels_CollectionChanged;
		}

		/// <summary>
		/// Creates a new instance of <see cref="AoipDeviceChannelWrapper"/>.
		/// </summary>
		public AoipDeviceChannelWrapper(AoipDeviceWrapper parent, TxChannel channel) : this(parent)
		{
			// Listen for changes in channel to update Description
			m_txChannel = channel;
			channel.PropertyChanged += channel_PropertyChanged;

			m_description = channel.Label;
			UpdateIsPatched();
			UpdateCanBeDeleted();
		}

		/// <summary>
		/// Creates a new instance of <see cref="AoipDeviceChannelWrapper"/>.
		/// </summary>
		public AoipDeviceChannelWrapper(AoipDeviceWrapper parent, Int32 channelIndex) : this(parent)
		{
			m_flowChannelIndex = channelIndex;
			m_description = DigitalSignalSource.GetAes67ChannelDescription(channelIndex);
			UpdateIsPatched();
			UpdateCanBeDeleted();
		}

		#region Methods
		/// <summary>
		/// Call back invoked when a channel property is changed.
		/// </summary>
		private void channel_PropertyChanged(Object? sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(TxChannel.Label))
			{
				// Only the label is mirrored into Description; other channel property changes are
				// ignored.
				var txChannel = m_txChannel;
				if (txChannel != null)
				{
					Description = txChannel.Label;
				}
			}
		}

		/// <summary>
		/// Raised when a channel collection has changed.
		/// </summary>
		private void channels_CollectionChanged(Object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) => UpdateCanBeDeleted();

		/// <summary>
		/// Call back invoked when a parent device property is changed.
		/// </summary>
		private void parent_PropertyChanged(Object? sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				// Name is part of the patched comparison, so a rename of the device can change
				// IsPatched.
				case nameof(AoipDeviceWrapper.Name): UpdateIsPatched(); break;
				case nameof(AoipDeviceWrapper.IsReachable): UpdateCanBeDeleted(); break;
			}
		}

		/// <summary>
		/// Call back invoked when a patcher property is changed.
		/// </summary>
		private void patcher_PropertyChanged(Object? sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(AoipDevicePatcherViewModel.ActualPatchingData))
			{
				UpdateIsPatched();
			}
		}

		/// <summary>
		/// Releases all managed resources.
		/// </summary>
		protected override void DisposeManagedResources()
		{
			Parent.PropertyChanged -= parent_PropertyChanged;
			Parent.Parent.PropertyChanged -= patcher_PropertyChanged;
			Parent.Channels.CollectionChanged -= channels_CollectionChanged;
			TxChannel? txChannel = m_txChannel;
			if (txChannel != null)
			{
				txChannel.PropertyChanged -= channel_PropertyChanged;
			}

			base.DisposeManagedResources();
		}

		/// <summary>
		/// Trigger when this channel is being deleted.
		/// </summary>
		public void Delete()
		{
			if (!CanBeDeleted)
			{
				return;
			}

			// The removal runs only after the user confirms in the popup, so CanBeDeleted is not
			// checked again when it runs.
			Parent.Parent.ShowDeleteConfirmPopup(Description!, () =>
			{
				if (Parent.Type == AoipType.Aes67)
				{
					// The flow is shrunk by one channel, which drops the last one; if that fails,
					// the selection is left as it was.
					if (!DanteApiManager.Instance.ReduceAES67FlowChannels(Parent.Name!, 1u))
					{
						return;
					}

					// The device is looked up again by name and reselected, because shrinking the
					// flow may replace the device entry in the patcher.
					var device = Parent.Parent.FindAoipDevice(x => x.Name == Parent.Name);
					Parent.Parent.SelectedAoipDevice = device;
				}
				else if (m_txChannel?.Parent.RemoveUserCreatedTxChannel(Description!) != true)
				{
					return;
				}

				Parent.Parent.SelectedChannel = null;
			});
		}

		/// <summary>
		/// Trigger when this channel is being patched.
		/// </summary>
		public void Patch()
		{
			var device = Parent;
			var patcher = device.Parent;
			// A Tx channel is identified by its label and a flow channel by its index. With
			// neither, an empty string is used.
			var newPatch = device.GetPatchingData(m_txChannel?.Label ?? m_flowChannelIndex?.ToString() ?? String.Empty);
			// Patching to the route that is already active does nothing, so the selection is not
			// changed.
			if (newPatch.Equals(Parent.Parent.ActualPatchingData))
			{
				return;
			}

			patcher.Patch(newPatch);
			// Patching to the "none" device clears the selection instead of selecting this
			// channel.
			if (device == patcher.PatchToNone)
			{
				patcher.SelectedAoipDevice = null;
				patcher.SelectedChannel = null;
			}
			else
			{
				patcher.SelectedAoipDevice = device;
				patcher.SelectedChannel = this;
			}
		}

		/// <summary>
		/// Trigger when this channel is being renamed.
		/// </summary>
		public Boolean TryRename(String newName)
		{
			if (Parent.Type == AoipType.Aes67 || m_txChannel == null)
			{
				return false;
			}

			// Keeping the current label is allowed; only a new label that another Tx channel
			// already uses is rejected.
			if (newName != m_txChannel.Label
				&& m_txChannel.Parent.AlreadyExistsTxChannelLabel(newName))
			{
				Parent.Parent.ShowDuplicatedNamePopup(newName);
				return false;
			}

			m_txChannel.Parent.RelabelUserCreatedTxChannel(m_txChannel.Label, newName);

			// The description follows the new name only for user-created channels, matching the
			// rule in IsEditable.
			if (m_txChannel.CreatedByUser)
			{
				Description = newName;
			}

			// Renaming changes the label that UpdateIsPatched compares against, so the patched
			// state is worked out again.
			UpdateIsPatched();
			IsEditing = false;
			return true;
		}

		/// <summary>
		/// Updates the CanBeDeleted property.
		/// </summary>
		public void UpdateCanBeDeleted()
		{
			// Deletion needs an editable device that is currently unreachable, so channels are
			// only removed from offline devices.
			var canBeDeleted = Parent.IsEditable && !Parent.IsReachable;
			if (Parent.Type == AoipType.Aes67)
			{
				// An AES67 flow can only shrink from its end and never below one channel, so only
				// the last wrapper of a multi-channel flow may be deleted.
				canBeDeleted &= Parent.Channels.Count > 1 && ReferenceEquals(this, Parent.Channels.LastOrDefault());
			}
			else
			{
				canBeDeleted &= m_txChannel?.CreatedByUser == true;
			}

			CanBeDeleted = canBeDeleted;
		}

		/// <summary>
		/// Updates the IsPatched property.
		/// </summary>
		public void UpdateIsPatched()
		{
			var actualChannel = Parent!.Parent!.ActualPatchingData.Channel;
			var actualDevice = Parent!.Parent!.ActualPatchingData.Device;

			// With AES67, device name might contain channel offset eg: Flow[2..9]
			if (!DolbyAes67Flow.ExtractNameAndOffset(actualDevice, out var actualDeviceName, out var offset))
			{
				actualDeviceName = actualDevice;
				offset = 0;
			}

			// A channel is patched only when the patcher's device name matches the parent's name
			// and either its Tx label equals the patched channel or, for a flow channel, its index
			// minus the name offset does. For "Flow[2..9]" the offset is 2, so index 5 compares as
			// "3".
			IsPatched = Parent!.Name == actualDeviceName
				&& ((m_txChannel != null && actualChannel == m_txChannel.Label)
					|| (m_flowChannelIndex.HasValue && actualChannel == (m_flowChannelIndex.Value - offset).ToString()));
		}
        #endregion Methods
    }
}
