using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Armonia.UI.ViewModels.Localization;
using Caliburn.Micro;
using DalroVio;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Projects.Interfaces;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Events;
using DalroVio.Globalization.Extensions;
using DalroVio.MVVM.Windows.Interfaces;

namespace Armonia.UI.ViewModels.Shell
{
	/// <summary>
	/// The shell's operations on what the user selected: statuses by tag, copy and paste, export and
	/// import, reset, identification, channel linking, input equalizer bypass, presets, display mode
	/// and unit replacement, and the question asked before the program closes.
	/// </summary>
	public partial class Shell
	{
		/// <summary>
		/// The clipboard key of the entities and statuses copied with <see cref="Copy"/>.
		/// </summary>
		public const string COPY_CLIPBOARD_KEY = "Shell.Copy";

		private readonly Dictionary<string, IList<object>> m_Clipboard = new Dictionary<string, IList<object>>();

		private static IAudioSystemManagementService ManagementService => IoC.Get<IAudioSystemManagementService>();

		#region Statuses by tag

		public bool CanCopyStatus(string tag, IComponentContainer source) => tag != null && source is IStatusAware;

		/// <summary>
		/// Keeps the container's status under the tag, for a later paste on a container of the same tag.
		/// </summary>
		public void CopyStatus(string tag, IComponentContainer source)
		{
			if (!CanCopyStatus(tag, source))
				return;

			m_Clipboard[tag] = new List<object> { ((IStatusAware)source).GetStatus(StatusOperation.CopyAndPaste) };
		}

		public bool CanPasteStatus(string tag, IComponentContainer target)
		{
			return tag != null && target is IStatusAware && m_Clipboard.TryGetValue(tag, out var data) && data.OfType<BaseStatus>().Any();
		}

		public void PasteStatus(string tag, IComponentContainer target)
		{
			if (!CanPasteStatus(tag, target))
				return;

			((IStatusAware)target).SetStatus(m_Clipboard[tag].OfType<BaseStatus>().First(), StatusOperation.CopyAndPaste);
		}

		public bool CanExportStatus(string tag, IComponentContainer source) => tag != null && source is ISupportImportExport;

		public void ExportStatus(string tag, IComponentContainer source)
		{
			if (CanExportStatus(tag, source))
				ManagementService.ExportStatusTree(tag, source);
		}

		public bool CanImportStatus(string tag, IComponentContainer target) => tag != null && target is ISupportImportExport;

		public void ImportStatus(string tag, IComponentContainer target)
		{
			if (CanImportStatus(tag, target))
				ManagementService.ImportStatusTree(tag, target);
		}

		#endregion

		#region Copy and paste

		/// <summary>
		/// Entities are copied whole (their status tree), anything else status aware by its status.
		/// </summary>
		public bool CanCopy(IEnumerable<object> sources)
		{
			return sources != null && sources.Any() && sources.All(s => s is IEntity || s is IStatusAware);
		}

		public void Copy(IEnumerable<object> sources)
		{
			if (!CanCopy(sources))
				return;

			var list = sources.ToList();
			m_Clipboard[COPY_CLIPBOARD_KEY] = list
				.Select(s => s is IEntity entity
					? (object)AudioSystem.GetEntityRepresentation(entity, StatusOperation.CopyAndPaste)
					: ((IStatusAware)s).GetStatus(StatusOperation.CopyAndPaste))
				.ToList();

			OnCopy?.Invoke(this, new EventArgsWrapper<IEnumerable<object>>(list));
		}

		/// <summary>
		/// Copied entities are pasted as new entities (with new ids); copied statuses are pasted on the
		/// status aware targets, one each in turn.
		/// </summary>
		public bool CanPaste(IEnumerable<object> targets)
		{
			if (!m_Clipboard.TryGetValue(COPY_CLIPBOARD_KEY, out var data) || data.Count == 0)
				return false;

			if (data.All(d => d is AudioSystemStatusEntity))
				return AudioSystem != null;

			return targets != null && targets.Any() && targets.All(t => t is IStatusAware) && data.OfType<BaseStatus>().Any();
		}

		public void Paste(IEnumerable<object> targets)
		{
			if (!CanPaste(targets))
				return;

			var data = m_Clipboard[COPY_CLIPBOARD_KEY];
			var pasted = new List<object>();

			if (data.All(d => d is AudioSystemStatusEntity))
			{
				foreach (AudioSystemStatusEntity status in data)
				{
					var copy = status.ShallowClone();
					copy.Id = Guid.NewGuid().ToString();
					if (AudioSystem.AddEntity(copy, StatusOperation.CopyAndPaste))
						pasted.Add(copy);
				}
			}
			else
			{
				var statuses = data.OfType<BaseStatus>().ToList();
				var index = 0;
				foreach (IStatusAware target in targets.ToList())
				{
					target.SetStatus(statuses[index++ % statuses.Count], StatusOperation.CopyAndPaste);
					pasted.Add(target);
				}
			}

			OnPaste?.Invoke(this, new EventArgsWrapper<IEnumerable<object>>(pasted));
		}

		#endregion

		#region Export and import

		public bool CanExport(IEnumerable<object> sources) => sources != null && sources.OfType<IEntity>().Any();

		/// <summary>
		/// Exports the entities' status trees to a file the user picks.
		/// </summary>
		public void Export(IEnumerable<object> sources)
		{
			if (CanExport(sources))
				ManagementService.ExportEntityStatusTree(null, sources.OfType<IEntity>().ToArray());
		}

		public bool CanExportSnapshot(IEnumerable<object> sources) => sources != null && sources.OfType<ISupportImportExport>().Any();

		/// <summary>
		/// Exports the status of each selected part (a snapshot of its settings) under its container's path.
		/// </summary>
		public void ExportSnapshot(IEnumerable<object> sources)
		{
			if (!CanExportSnapshot(sources))
				return;

			foreach (var container in sources.OfType<ISupportImportExport>().OfType<IComponentContainer>())
				ManagementService.ExportStatusTree(container.GetContainerPath(), container);
		}

		public bool CanImport(IEnumerable<object> targets) => targets != null && targets.OfType<IEntity>().Count() == 1;

		public void Import(IEnumerable<object> targets)
		{
			if (CanImport(targets))
				ManagementService.ImportEntityStatusTree(targets.OfType<IEntity>().Single());
		}

		public bool CanImportCustomFir(IEnumerable<object> targets)
		{
			return targets != null && targets.Any() && targets.All(t => t is ICanLoadCustomFirs loader && loader.CanLoadCustomFirs());
		}

		/// <summary>
		/// Lets the user pick FIR files within the limits every target accepts, then loads them on each.
		/// </summary>
		public void ImportCustomFir(IEnumerable<object> targets)
		{
			if (!CanImportCustomFir(targets))
				return;

			var loaders = targets.Cast<ICanLoadCustomFirs>().ToList();
			var windowManager = IoC.Get<IWindowManagerEx>();

			IProvideCustomFirLimitations limitations = new CustomFirHelper.CustomFirLimitations();
			foreach (var loader in loaders)
			{
				if (!loader.IntegrateCustomFirLimitations(ref limitations))
				{
					windowManager.ShowMessageBox(null, TextKeysArmoniaVm.CustomFirLoadFailedByIncompatibleSelection.GetString(), null,
						MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, (object)null);
					return;
				}
			}

			if (!CustomFirHelper.TrySelectFirFiles(true, limitations, out var files) || files == null || files.Length == 0)
				return;

			if (!loaders.All(l => l.CanLoadCustomFirs(files)))
			{
				windowManager.ShowMessageBox(null, TextKeysArmoniaVm.CustomFirLoadFailedByCantLoadSelectedFiles.GetString(), null,
					MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, (object)null);
				return;
			}

			foreach (var loader in loaders)
				loader.LoadCustomFirs(files);
		}

		#endregion

		#region Reset and identification

		public bool CanReset(IEnumerable<object> targets)
		{
			return targets != null && targets.Any() && targets.All(t => t is IEntity && t is ISupportReset reset && reset.CanReset());
		}

		public void Reset(IEnumerable<object> targets)
		{
			if (!CanReset(targets))
				return;

			foreach (IEntity entity in targets.ToList())
				ManagementService.ResetEntityStatusTree(entity, true, false);
		}

		/// <summary>
		/// Linked entities and discovered devices can be made to blink.
		/// </summary>
		public bool CanBlink(IEnumerable<object> targets)
		{
			return targets != null && targets.Any() && targets.All(t => (t is RemoteableEntity entity && entity.IsLinked) || t is RemoteEntityWrapper);
		}

		public void Blink(IEnumerable<object> targets)
		{
			if (!CanBlink(targets))
				return;

			foreach (var target in targets.ToList())
			{
				if (target is RemoteableEntity entity)
					entity.IdentifyMySelf();
				else
					AudioSystem?.IdentifyRemoteEntity(((RemoteEntityWrapper)target).UniqueId);
			}
		}

		#endregion

		#region Channels linking

		/// <summary>
		/// The modules of a target whose channels can be linked, in module order.
		/// </summary>
		private static List<ISupportChannelsLinking> LinkingModules(object target)
		{
			var modules = new List<ISupportChannelsLinking>();
			if (target is ISupportChannelsLinking self)
				modules.Add(self);
			else if (target is IComponentContainer container)
				modules.AddRange(container.Children.OfType<ISupportChannelsLinking>());

			return modules.OrderBy(m => m.MyId).ToList();
		}

		public bool CanLink(IEnumerable<object> targets, int modId)
		{
			return targets != null && targets.Any() && targets.All(t => LinkingModules(t).Any(m => m.MyId == modId && m.AreChannelsLinkable));
		}

		public bool CanApplyLink(IEnumerable<object> targets, List<bool> modsLinked)
		{
			if (targets == null || modsLinked == null || !targets.Any())
				return false;

			return targets.All(t =>
			{
				var modules = LinkingModules(t);
				return modules.Count > 0 && modules.Count <= modsLinked.Count && modules.All(m => m.AreChannelsLinkable);
			});
		}

		/// <summary>
		/// Sets each module's link state to its flag; with <paramref name="mute"/> the modules whose
		/// channels get linked are muted first, so the copied settings do not reach the speakers unheard.
		/// </summary>
		public void Link(IEnumerable<object> targets, List<bool> modsLinked, bool mute)
		{
			if (!CanApplyLink(targets, modsLinked))
				return;

			foreach (var target in targets.ToList())
			{
				var modules = LinkingModules(target);
				for (var i = 0; i < modules.Count; i++)
				{
					var module = modules[i];
					if (module.AreChannelsLinked == modsLinked[i])
						continue;

					if (mute && modsLinked[i] && module is ISupportMute muteable && muteable.SupportMute != null)
						muteable.SupportMute.EditableState = true;

					module.SetChannelsLinkedState(modsLinked[i]);
				}
			}
		}

		#endregion

		#region Input equalizer bypass

		public bool CanBypassInputEq(IEnumerable<object> targets)
		{
			return targets != null && targets.Any() && targets.All(t => t is ISupportBypassInputEq bypass && bypass.CanBypassInputEq);
		}

		public void BypassInputEq(IEnumerable<object> targets, bool bypass)
		{
			if (!CanBypassInputEq(targets))
				return;

			foreach (ISupportBypassInputEq target in targets.ToList())
				target.SupportBypassInputEq.EditableState = bypass;
		}

		#endregion

		#region Presets

		public bool CanManageLivePresets(IEnumerable<object> targets, Predicate<RemoteableEntity> predicate = null)
		{
			return targets != null && targets.Any() && targets.All(t => t is RemoteableEntity entity && entity.IsLinked
				&& t is ISupportPresetManagement management && management.IsPresetManagementAvailable
				&& (predicate == null || predicate(entity)));
		}

		public bool CanLoadPreset(IEnumerable<object> targets) => targets != null && targets.Any() && targets.All(t => t is ISupportPresetLoad);

		public void LoadPreset(IEnumerable<object> targets, int presetNumber)
		{
			if (!CanLoadPreset(targets))
				return;

			foreach (ISupportPresetLoad target in targets.ToList())
			{
				if (target.CanPresetLoad(presetNumber))
					target.PresetLoad(presetNumber);
			}
		}

		public bool CanStorePreset(IEnumerable<object> targets) => targets != null && targets.Any() && targets.All(t => t is ISupportPresetSave);

		/// <summary>
		/// The current preset can be stored over only when every target knows which preset is active.
		/// </summary>
		public bool CanStoreCurrentPreset(IEnumerable<object> targets)
		{
			return CanStorePreset(targets) && targets.All(t => t is ISupportCurrentPresetId current && current.ActivePreset != null
				&& ((ISupportPresetSave)t).CanPresetSave(current.ActivePreset.State));
		}

		/// <summary>
		/// Stores the targets' settings as the preset; <see cref="DalroVio.Audio.Entities.Presets.Constants.CURRENT_PRESET"/> stores them
		/// over each target's active preset.
		/// </summary>
		public void StorePreset(IEnumerable<object> targets, int presetNumber)
		{
			if (!CanStorePreset(targets))
				return;

			foreach (ISupportPresetSave target in targets.ToList())
			{
				var number = presetNumber == DalroVio.Audio.Entities.Presets.Constants.CURRENT_PRESET && target is ISupportCurrentPresetId current && current.ActivePreset != null
					? current.ActivePreset.State
					: presetNumber;

				if (target.CanPresetSave(number))
					target.PresetSave(number);
			}
		}

		#endregion

		#region Display mode

		public bool CanShowDisplayMode(IEnumerable<object> targets)
		{
			return targets != null && targets.Any() && targets.All(t => t is IEntity entity && entity.Model is ISupportDisplayMode
				&& t is IProvideDisplayModeEnable display && display.DisplayMode != null);
		}

		/// <summary>
		/// Turns the display mode of the targets on.
		/// </summary>
		public void ShowDisplayMode(IEnumerable<object> targets)
		{
			if (!CanShowDisplayMode(targets))
				return;

			foreach (IProvideDisplayModeEnable target in targets.ToList())
				target.DisplayMode.EditableState = true;
		}

		#endregion

		#region Replace with

		/// <summary>
		/// One linked unit that supports replacement, with an unlinked device of the same model found.
		/// </summary>
		public bool CanReplaceWith(IList<object> targets)
		{
			return targets != null && targets.Count == 1 && targets[0] is ISupportUnitReplacement && targets[0] is RemoteableEntity entity
				&& entity.IsLinked && EntityReplaceWithModal.FindReplacements(AudioSystem, entity).Any();
		}

		public void ShowReplaceWith(IList<object> targets)
		{
			if (!CanReplaceWith(targets))
				return;

			IoC.Get<IWindowManagerEx>().ShowDialog(new EntityReplaceWithModal(AudioSystem, (RemoteableEntity)targets[0]));
		}

		#endregion

		#region Close

		/// <summary>
		/// With unsaved changes the user chooses: Yes saves the project (a failed save answers Cancel),
		/// No discards the changes, Cancel keeps the program open.
		/// </summary>
		public MessageBoxResult AskForSaveBeforeClose()
		{
			var modificationManager = AudioSystem?.ModificationManager;
			if (modificationManager == null || !modificationManager.IsModified)
				return MessageBoxResult.No;

			var result = IoC.Get<IWindowManagerEx>().ShowMessageBox(null, TextKeysArmoniaVm.ExitArmoniaNoSaveMsg.GetString(),
				DalroVio.Windows.Globalization.LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.ExitArmoniaTitle), MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.Cancel, (object)null);

			if (result == MessageBoxResult.Yes && !ManagementService.SaveAudioSystemStatusOverCurrent())
				return MessageBoxResult.Cancel;

			return result;
		}

		#endregion
	}
}
