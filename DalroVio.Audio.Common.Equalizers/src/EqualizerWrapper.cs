/*
 * Wraps an equalizer with magnitude and phase visibility flags that read as false and refuse
 * writes whenever modification is not allowed. Modification requires the constructor's permission
 * and, for equalizers that support lock process areas, an editable locking state other than
 * SilentDrop, tracked live through the locking state's property changes.
 */
using System.ComponentModel;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using IEqualizer = DalroVio.Audio.Common.Equalizers.Interfaces.IEqualizer;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.BaseImplementations;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Common.Equalizers
{
	public class EqualizerWrapper : PropertyChangedBase
	{
		#region Private Fields

		private readonly bool m_allowModify;
		private bool m_isMagnitudeVisible;
		private bool m_isPhaseVisible;
		private bool m_isLocked;

		#endregion

		#region Public Properties

		/// <summary>
		/// Both conditions must hold: the constructor flag and not being locked.
		/// </summary>
		public bool AllowModify => m_allowModify && !m_isLocked;

		public IEqualizer Equalizer { get; }

		public bool IsMagnitudeVisible
		{
			// The stored flag is kept while locked, so unlocking brings back the value set before.
			get => m_isMagnitudeVisible && AllowModify;

			set
			{
				// Writes while modification is not allowed are dropped, not queued.
				if (!AllowModify || m_isMagnitudeVisible == value)
					return;

				m_isMagnitudeVisible = value;
				OnPropertyChanged(nameof(IsMagnitudeVisible));
			}
		}

		public bool IsPhaseVisible
		{
			get => m_isPhaseVisible && AllowModify;

			set
			{
				if (!AllowModify || m_isPhaseVisible == value)
					return;

				m_isPhaseVisible = value;
				OnPropertyChanged(nameof(IsPhaseVisible));
			}
		}

		#endregion

		#region Constructor

		public EqualizerWrapper(IEqualizer equalizer, bool isMagnitudeVisible, bool isPhaseVisibile, bool allowModify)
		{
			Equalizer = equalizer;
			m_isMagnitudeVisible = isMagnitudeVisible;
			m_isPhaseVisible = isPhaseVisibile;
			m_allowModify = allowModify;

			if (equalizer is ISupportLockProcessArea lockableEq)
			{
				// Only SilentDrop counts as locked; every other locking type leaves the equalizer
				// editable.
				m_isLocked = lockableEq.LockingState.EditableLocking == LockingType.SilentDrop;
				
				WeakPropertyChangedEventHandler.Register<LockableRemoteableComponent.FireableLockingComponent<string>, 
					EqualizerWrapper>(lockableEq.LockingState, this, onLockingStateChanged,true); //Live tracking of locked equalizers.
			}
			else
			{
				m_isLocked = false;
			}
		}

		#endregion

		/// <summary>
		/// All three properties depend on m_isLocked, so each is raised when it flips; nothing is
		/// raised if the locked state is unchanged.
		/// </summary>
		private static void onLockingStateChanged(EqualizerWrapper target, object sender, PropertyChangedEventArgs args)
		{
			if (args.PropertyName != nameof(ILockableEditableComponent.EditableLocking))
				return;

			if (sender is not ILockableEditableComponent lockableProcessArea)
				return;

			bool newLocked = lockableProcessArea.EditableLocking == LockingType.SilentDrop;
			if (newLocked == target.m_isLocked)
				return;

			target.m_isLocked = newLocked;

			target.OnPropertyChanged(nameof(target.AllowModify));
			target.OnPropertyChanged(nameof(target.IsPhaseVisible));
			target.OnPropertyChanged(nameof(target.IsMagnitudeVisible));
		}
	}
}
