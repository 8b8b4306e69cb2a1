using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Windows;
using DalroVio.Entities;
using DalroVio.MVVM.Windows;

namespace Armonia.UI.ViewModels.Shell
{
	/// <summary>
	/// Replaces a linked unit with another discovered device of the same model (IShell.ShowReplaceWith):
	/// the unit keeps its project settings, the new device gets them, and the settings the device
	/// does not synchronize are carried over. The user confirms, then sees the result (and may try
	/// again after a failure).
	/// </summary>
	public class EntityReplaceWithModal : LocalizableScreen
	{
		private readonly AudioSystem m_AudioSystem;
		private RemoteEntityWrapper m_SelectedReplacement;
		private bool m_IsDone;
		private bool m_HasFailed;

		public EntityReplaceWithModal(AudioSystem audioSystem, RemoteableEntity entity)
		{
			m_AudioSystem = audioSystem;
			Entity = entity;
			Replacements = FindReplacements(audioSystem, entity).ToList();
			m_SelectedReplacement = Replacements.FirstOrDefault();
			DisplayName = entity.Name;
		}

		public RemoteableEntity Entity { get; }

		public IReadOnlyList<RemoteEntityWrapper> Replacements { get; }

		public RemoteEntityWrapper SelectedReplacement
		{
			get { return m_SelectedReplacement; }
			set
			{
				if (m_SelectedReplacement != value)
				{
					m_SelectedReplacement = value;
					NotifyOfPropertyChange(() => SelectedReplacement);
				}
			}
		}

		public bool IsDone
		{
			get { return m_IsDone; }
			private set { if (m_IsDone != value) { m_IsDone = value; NotifyOfPropertyChange(() => IsDone); } }
		}

		public bool HasFailed
		{
			get { return m_HasFailed; }
			private set { if (m_HasFailed != value) { m_HasFailed = value; NotifyOfPropertyChange(() => HasFailed); } }
		}

		/// <summary>
		/// The discovered devices, not linked yet, of the entity's model with a supported firmware.
		/// </summary>
		public static IEnumerable<RemoteEntityWrapper> FindReplacements(AudioSystem audioSystem, IEntity entity)
		{
			if (audioSystem == null || entity == null)
				return Enumerable.Empty<RemoteEntityWrapper>();

			return audioSystem.RemoteEntities.Where(w => !w.IsLinked && w.IsFirmwareSupported && w.Model != null
				&& entity.Model != null && w.Model.UniqueId == entity.Model.UniqueId);
		}

		public void SignalConfirm()
		{
			if (SelectedReplacement == null)
				return;

			var unit = (ISupportUnitReplacement)Entity;
			var replacementData = unit.GetNonSynchronizableReplacementParams();

			var result = m_AudioSystem.Unlink(Entity)
				&& m_AudioSystem.Link(Entity, SelectedReplacement.UniqueId)
				&& unit.RestoreNonSynchronizableReplacementParams(replacementData);

			HasFailed = !result;
			IsDone = result;
		}

		public void SignalTryAgain()
		{
			HasFailed = false;
			IsDone = false;
		}

		public void SignalDone() => TryClose(true);

		public void SignalCancel() => TryClose(false);

		public void SignalClose() => TryClose(false);
	}
}
