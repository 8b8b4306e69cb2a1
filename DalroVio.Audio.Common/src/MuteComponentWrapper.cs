/*
 * Wraps a boolean mute component for the selectable base wrapper, and keeps a snapshot of the mute
 * state so the base can ask whether it changed and restore it. When the component is also an
 * IEditableMultiComponent<bool>, every read and write goes through BaseEditableState instead of
 * EditableState.
 */
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Interfaces;

namespace DalroVio.Audio.Common
{
	public class MuteComponentWrapper : Wrappers.BaseSelectableComponentWrapper
	{
		/// <summary>
		/// Snapshot written by InternalStoreComponentSate, compared by InternalChangedFromStored
		/// and written back by InternalRestoreComponentSate; it is false until the first store.
		/// </summary>
		bool m_soredMute;

		public IProvideOverallMute OverallMuteProvider { get; private set; }

		public IEditableComponent<bool> Mute { get; private set; }

		public MuteComponentWrapper(IEditableComponent<bool> mute, IProvideOverallMute overallMuteProvider, int globalIndex, bool isVisible, int size) : base(globalIndex, isVisible, size)
		{
			Mute = mute;
			OverallMuteProvider = overallMuteProvider;
		}

		public MuteComponentWrapper(IEditableComponent<bool> mute, IProvideOverallMute overallMuteProvider, int userChannelNum) : this(mute, overallMuteProvider, userChannelNum, true, 1) { }

		/// <summary>
		/// No overall mute provider, global index 0, visible, size 1.
		/// </summary>
		public MuteComponentWrapper(IEditableComponent<bool> mute) : this(mute, null, 0) { }

		protected override bool InternalChangedFromStored()
		{
			var temp = Mute as IEditableMultiComponent<bool>;

			return temp == null ? Mute.EditableState != m_soredMute : temp.BaseEditableState != m_soredMute;
		}

		protected override void InternalRestoreComponentSate()
		{
			var temp = Mute as IEditableMultiComponent<bool>;

			if (temp == null)
				Mute.EditableState = m_soredMute;
			else
				temp.BaseEditableState = m_soredMute;

			base.InternalRestoreComponentSate();
		}

		protected override void InternalStoreComponentSate()
		{
			var temp = Mute as IEditableMultiComponent<bool>;

			m_soredMute = temp == null ? Mute.EditableState : temp.BaseEditableState;

			base.InternalStoreComponentSate();
		}
	}
}
