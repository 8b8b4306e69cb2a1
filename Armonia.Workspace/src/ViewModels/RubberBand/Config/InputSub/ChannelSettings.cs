using Armonia.Workspace.Localization;
using Armonia.Workspace.States;
using Armonia.Workspace.States.Config;
using Caliburn.Micro;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Extensions;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Common.Wrappers;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Wrapper.Audinate.Enums;
using DalroVio.Wrapper.Audinate.Models;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Armonia.Workspace.ViewModels.RubberBand.Config.InputSub
{
	/// <summary>
	/// Panel for the priorities of the selected inputs' source selectors: one item per priority level,
	/// each showing the source that level picks on every selected input, the forced (default) priority
	/// and the signal-detect threshold. With several inputs selected the choices are the default
	/// sources of the stand-alone <see cref="SourceChannelEntity"/>, each of which stands for the
	/// input's own channel of its kind (Dante 1-8 gives channel 3 to input 3).
	/// </summary>
	public class ChannelSettings : BaseRubberBand, IProvideAvailableSourcesWrappers
	{
		#region Private type definitions
		/// <summary>
		/// One selected input: its selector and its channel (the selector's place on its device).
		/// </summary>
		private sealed class Row
		{
			public ISupportConfigInput Device;
			public ISourceSelector Selector;
			public int Channel;
		}

		private readonly List<Row> m_rows = new List<Row>();
		private IReadOnlyList<BaseSourceWrapper> m_availableSources = new List<BaseSourceWrapper>();
		private int m_defaultPriority;
		private bool m_defaultPriorityMismatch;
		private bool m_selectionMismatch;
		private bool m_supportsDantePatch;
		private bool m_supportsNewSourceSelection;
		private bool m_overlayWs;
		private bool m_switchUserThreshold;
		private ChannelSettingsMode m_mode;
		#endregion

		#region Public properties
		public BindableCollection<InputItem> Items { get; } = new BindableCollection<InputItem>();

		/// <inheritdoc />
		public IReadOnlyList<BaseSourceWrapper> AvailableSources
		{
			get { return m_availableSources; }
			private set
			{
				m_availableSources = value;
				NotifyOfPropertyChange(() => AvailableSources);
			}
		}

		/// <summary>
		/// The forced priority of the selected inputs. Setting it writes it to every selector, so
		/// they agree afterwards.
		/// </summary>
		public int DefaultPriority
		{
			get { return m_defaultPriority; }
			set
			{
				if (m_defaultPriority == value && !DefaultPriorityMismatch)
					return;

				m_defaultPriority = value;
				foreach (var row in m_rows)
					row.Selector.DefaultPriority.EditableState = value;

				DefaultPriorityMismatch = false;
				NotifyOfPropertyChange(() => DefaultPriority);
			}
		}

		public bool DefaultPriorityMismatch
		{
			get { return m_defaultPriorityMismatch; }
			private set
			{
				if (m_defaultPriorityMismatch == value)
					return;

				m_defaultPriorityMismatch = value;
				NotifyOfPropertyChange(() => DefaultPriorityMismatch);
				UpdateOverallMismatch();
			}
		}

		/// <summary>
		/// True when the selected inputs have different numbers of priorities: no items are built then.
		/// </summary>
		public bool SelectionMismatch
		{
			get { return m_selectionMismatch; }
			private set
			{
				if (m_selectionMismatch == value)
					return;

				m_selectionMismatch = value;
				NotifyOfPropertyChange(() => SelectionMismatch);
			}
		}

		/// <summary>
		/// True when every selected device can patch its network sources.
		/// </summary>
		public bool SupportsDantePatch
		{
			get { return m_supportsDantePatch; }
			private set
			{
				if (m_supportsDantePatch == value)
					return;

				m_supportsDantePatch = value;
				NotifyOfPropertyChange(() => SupportsDantePatch);
			}
		}

		/// <summary>
		/// True when every selected device chooses a source and a threshold per priority level.
		/// </summary>
		public bool SupportsNewSourceSelection
		{
			get { return m_supportsNewSourceSelection; }
			private set
			{
				if (m_supportsNewSourceSelection == value)
					return;

				m_supportsNewSourceSelection = value;
				NotifyOfPropertyChange(() => SupportsNewSourceSelection);
				Mode = value ? ChannelSettingsMode.NewSourceSelection : ChannelSettingsMode.Priorities;
			}
		}

		/// <summary>
		/// True when every selected input detects its signal against its user threshold (the per-level
		/// thresholds of the items); setting it switches that on or off on every selected input.
		/// </summary>
		public bool SwitchUserThreshold
		{
			get { return m_switchUserThreshold; }
			set
			{
				if (m_switchUserThreshold == value)
					return;

				m_switchUserThreshold = value;
				foreach (var enable in getUserThresholdEnables())
					enable.EditableState = value;

				NotifyOfPropertyChange(() => SwitchUserThreshold);
			}
		}

		/// <summary>
		/// The layout the view shows, following <see cref="SupportsNewSourceSelection"/>.
		/// </summary>
		public ChannelSettingsMode Mode
		{
			get { return m_mode; }
			private set
			{
				if (m_mode == value)
					return;

				m_mode = value;
				NotifyOfPropertyChange(() => Mode);
			}
		}

		/// <summary>
		/// True while a source drop-down is open: the workspace is covered so that a click on it
		/// does not change the selection under the open list.
		/// </summary>
		public bool OverlayWs
		{
			get { return m_overlayWs; }
			private set
			{
				if (m_overlayWs == value)
					return;

				m_overlayWs = value;
				NotifyOfPropertyChange(() => OverlayWs);
			}
		}
		#endregion

		public ChannelSettings(BaseWorkspaceState parentWorkspaceState)
			: base(parentWorkspaceState)
		{
		}

		#region Static helpers
		/// <summary>
		/// "channel@device" of a patched network source; empty for any other source.
		/// </summary>
		public static string GetFullTappingString(ISignalSource source)
		{
			if (source is DigitalSignalSource digital
				&& !string.IsNullOrEmpty(digital.TappedDevice)
				&& !string.IsNullOrEmpty(digital.TappedChannel)
				&& digital.IsPatchedToDante())
				return string.Concat(digital.TappedChannel, "@", digital.TappedDevice);

			return string.Empty;
		}
		#endregion

		#region Overrides
		protected override bool IsWorkspaceStateSupported(BaseWorkspaceState state)
		{
			return state is ConfigInput;
		}

		protected override void WorkspaceState_SelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			RefreshItems();
		}

		protected override bool EvaluateOverallMismatch()
		{
			return DefaultPriorityMismatch || Items.Any(x => x.IsMismatch || x.CustomThrMismatch);
		}

		protected override void OnActivate()
		{
			base.OnActivate();

			RefreshItems();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				clearItems();
				disposeAvailableSources();
			}

			base.Dispose(disposing);
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Covers the workspace while a source drop-down is open.
		/// </summary>
		public void EvaluateOverlayWs(bool dropDownOpen)
		{
			OverlayWs = dropDownOpen && Items.Count > 0;
		}

		/// <summary>
		/// The text shown for a level whose inputs take different sources of one group: the
		/// description of the group's default source.
		/// </summary>
		public string GetDescriptionFromSourceGroup(ISignalSourceGroup group)
		{
			var entity = SourceChannelEntity.Instance;
			switch (group)
			{
				case AES3SourceGroup _:
					return entity.DefaultAes18Source.Description;
				case USBSourceGroup _:
					return entity.DefaultUsb18Source.Description;
				case AnalogSourceGroup _:
					return entity.DefaultAnalog18SignalSource.Description;
				case DigitalSourceGroup dig when dig.Offset == 0:
					return dig.Sources.Any(x => x.IsAes67Source)
						? entity.DefaultAes6718SignalSource.Description
						: entity.DefaultDante18SignalSource.Description;
				case DigitalSourceGroup _:
					return entity.DefaultDante916SignalSource.Description;
				default:
					return group?.Description;
			}
		}

		/// <summary>
		/// Puts the levels of every selected input back in their default order (level n picks slot n)
		/// and the forced priority back to the selectors' default.
		/// </summary>
		public void ResetToDefault()
		{
			if (m_rows.Count == 0 || SelectionMismatch)
				return;

			foreach (var row in m_rows)
				for (var index = 0; index < row.Selector.Priorities.Count; index++)
					row.Selector.Priorities[index].SourceIndex.EditableState = index;

			DefaultPriority = m_rows[0].Selector.DefaultPriority.StateDetails?.Default ?? 0;
			RefreshItems();
		}

		public void MoveItemToLeft(InputItem item)
		{
			if (item.Index <= 0)
				return;

			SwitchItems(item, Items[item.Index - 1]);
		}

		public void MoveItemToRight(InputItem item)
		{
			if (item.Index >= Items.Count - 1)
				return;

			SwitchItems(item, Items[item.Index + 1]);
		}

		/// <summary>
		/// Exchanges the sources of two priority levels on every selected input.
		/// </summary>
		public void SwitchItems(InputItem source, InputItem target)
		{
			if (source == null || target == null || source.Index == target.Index)
				return;

			foreach (var row in m_rows)
			{
				var first = row.Selector.Priorities[source.Index].SourceIndex;
				var second = row.Selector.Priorities[target.Index].SourceIndex;
				var firstIndex = first.EditableState;

				first.EditableState = second.EditableState;
				second.EditableState = firstIndex;
			}

			RefreshItems();
		}

		/// <summary>
		/// Gives the chosen source to the item's level on every selected input: a default source
		/// of the stand-alone entity becomes each input's own channel of that kind, any other
		/// source the device's source with the same id, none clears the level.
		/// </summary>
		public void SelectSource(ISignalSource source, InputItem item)
		{
			if (item == null)
				return;

			foreach (var row in m_rows)
			{
				var sourceIndex = row.Selector.Priorities[item.Index].SourceIndex.EditableState;
				var block = row.Selector.Sources.ElementAtOrDefault(sourceIndex);
				if (block == null)
					continue;

				block.Source.EditableState = source == null ? null : resolveSource(row, source);
			}
		}

		/// <summary>
		/// Patches, on every selected input, the network source that the default source stands
		/// for, and reports the outcome to the default source's wrapper.
		/// </summary>
		public void PatchDante(DigitalSignalSource source, PatchingData patching)
		{
			var failed = new List<string>();
			foreach (var row in m_rows)
			{
				if (resolveSource(row, source) is DigitalSignalSource target && !target.PatchDanteSync(patching))
					failed.Add((row.Device as IEntity)?.Name ?? row.Device.ToString());
			}

			var status = failed.Count == 0 ? StatusSeverity.Ok : StatusSeverity.Error;
			var description = failed.Count == 0 ? null : string.Join(", ", failed);

			foreach (var wrapper in AvailableSources.GetSourceWrappersRecursive().OfType<InputDanteSourceWrapper>().Where(x => x.Source == source))
				wrapper.UpdatePatching(patching.Device, patching.Channel, status, description);
		}

		/// <summary>
		/// Rebuilds the items from the selected inputs.
		/// </summary>
		public void RefreshItems()
		{
			clearItems();
			m_rows.Clear();
			SelectionMismatch = false;

			var devices = CurrentWorkspace.SelectedAmplifiers.Merge<object>(CurrentWorkspace.SelectedSpeakers)
				.OfType<ISupportConfigInput>().ToList();

			foreach (var device in devices)
			{
				var channel = 0;
				foreach (var selector in device.GetSourceSelectors() ?? Enumerable.Empty<ISourceSelector>())
					m_rows.Add(new Row { Device = device, Selector = selector, Channel = channel++ });
			}

			SupportsDantePatch = devices.Count > 0 && devices.All(x => x.SupportsDantePatching());
			SupportsNewSourceSelection = devices.Count > 0 && devices.All(x => x.SupportsNewSourceSelection());
			rebuildAvailableSources(devices);

			// The field is set directly: the setter would write the value back to every input.
			var enables = getUserThresholdEnables().ToList();
			m_switchUserThreshold = enables.Count > 0 && enables.All(x => x.EditableState);
			NotifyOfPropertyChange(() => SwitchUserThreshold);

			if (m_rows.Count == 0)
			{
				DefaultPriorityMismatch = false;
				UpdateOverallMismatch();
				return;
			}

			// Levels are edited by index, so inputs with different numbers of levels are not mixed.
			SelectionMismatch = !m_rows.Select(x => x.Selector.Priorities.Count).AllTheSame();
			if (SelectionMismatch)
			{
				DefaultPriorityMismatch = false;
				UpdateOverallMismatch();
				return;
			}

			// The field is set directly: the setter would write the value back to every selector.
			m_defaultPriority = m_rows[0].Selector.DefaultPriority.EditableState;
			NotifyOfPropertyChange(() => DefaultPriority);
			DefaultPriorityMismatch = !m_rows.Select(x => x.Selector.DefaultPriority.EditableState).AllTheSame();

			var levels = m_rows[0].Selector.Priorities.Count;
			var none = LocalizationManager.GetResource<string>(AudioCommonTextKeys.None);
			for (var index = 0; index < levels; index++)
			{
				var sources = m_rows.Select(x => (
					PriorityBlock: x.Selector.Priorities[index],
					Sources: x.Selector.Sources.ToList(),
					SourceIndex: x.Selector.Priorities[index].SourceIndex.EditableState)).ToList();
				var selected = sources.Select(x => x.Sources.ElementAtOrDefault(x.SourceIndex)?.Source.EditableState).ToList();

				var item = new InputItem(this)
				{
					Index = index,
					Title = (index + 1).ToString(),
					CanGoLeft = index > 0,
					CanGoRight = index < levels - 1
				};

				if (selected.AllTheSame())
				{
					item.Value = selected[0]?.Description ?? none;
				}
				else if (selected.All(x => x != null) && selected.Select(groupKey).AllTheSame())
				{
					item.Value = GetDescriptionFromSourceGroup(groupOf(selected[0]));
				}
				else
				{
					item.Value = LocalizationManager.GetResource<string>(TextKeysWorkspace.CONFIG_Mismatch);
					item.IsMismatch = true;
				}

				item.DanteName = selected.Select(GetFullTappingString).AllTheSame()
					? GetFullTappingString(selected[0])
					: string.Empty;
				item.Init(sources, SupportsNewSourceSelection);
				Items.Add(item);
			}

			UpdateOverallMismatch();
		}
		#endregion

		#region Private methods
		private void clearItems()
		{
			var items = Items.ToList();
			Items.Clear();
			foreach (var item in items)
				item.Dispose();
		}

		/// <summary>
		/// The user-threshold switches of the selected inputs, as their devices describe each input.
		/// </summary>
		private IEnumerable<DalroVio.Audio.Common.Components.Enable> getUserThresholdEnables()
		{
			return m_rows.Select(x => x.Device.GetInputsInfos(((ISupportGlobalIndex)x.Selector).GlobalIndex)?.CustomThresholdSignalDetectEnable)
				.Where(x => x != null);
		}

		private void disposeAvailableSources()
		{
			foreach (var wrapper in m_availableSources)
				wrapper.Dispose();
		}

		private void rebuildAvailableSources(IEnumerable<ISupportConfigInput> devices)
		{
			disposeAvailableSources();

			var entity = SourceChannelEntity.Instance;
			var groups = devices.SelectMany(x => x.GetSignalSources() ?? Enumerable.Empty<ISignalSource>())
				.Select(groupOf).Where(x => x != null).ToList();
			var result = new List<BaseSourceWrapper>();

			var network = new List<BaseSourceWrapper>();
			var firstBlock = groups.OfType<DigitalSourceGroup>().FirstOrDefault(x => x.Offset == 0);
			if (firstBlock != null)
				network.Add(digitalWrapper(firstBlock.Sources.Any(x => x.IsAes67Source) ? entity.DefaultAes6718SignalSource : entity.DefaultDante18SignalSource, "1-8"));
			if (groups.OfType<DigitalSourceGroup>().Any(x => x.Offset != 0))
				network.Add(digitalWrapper(entity.DefaultDante916SignalSource, "9-16"));
			if (network.Count > 0)
				result.Add(new SourceGroupWrapper(LocalizationManager.GetResource<string>(AudioCommonTextKeys.Dante), network));

			if (groups.OfType<AES3SourceGroup>().Any())
				result.Add(new SourceGroupWrapper(LocalizationManager.GetResource<string>(AudioCommonTextKeys.Aes3), new List<BaseSourceWrapper> { new SourceWrapper(entity.DefaultAes18Source) }));
			if (groups.OfType<USBSourceGroup>().Any())
				result.Add(new SourceGroupWrapper(LocalizationManager.GetResource<string>(AudioCommonTextKeys.USB), new List<BaseSourceWrapper> { new SourceWrapper(entity.DefaultUsb18Source) }));
			if (groups.OfType<AnalogSourceGroup>().Any())
				result.Add(new SourceGroupWrapper(LocalizationManager.GetResource<string>(AudioCommonTextKeys.Analog), new List<BaseSourceWrapper> { new SourceWrapper(entity.DefaultAnalog18SignalSource) }));

			// The source-less choice is always last.
			result.Add(new SourceWrapper(null));
			AvailableSources = result.AsReadOnly();
		}

		/// <summary>
		/// Network defaults can be patched only where every selected device supports it.
		/// </summary>
		private BaseSourceWrapper digitalWrapper(DigitalSignalSource source, string suffix)
		{
			return SupportsDantePatch
				? new InputDanteSourceWrapper(source, this, suffix)
				: new DescSuffixSourceWrapper(source, suffix);
		}

		private ISignalSource resolveSource(Row row, ISignalSource source)
		{
			var entity = SourceChannelEntity.Instance;
			var sources = row.Device.GetSignalSources() ?? Enumerable.Empty<ISignalSource>();

			if (!ReferenceEquals(source.Parent, entity))
				return sources.FirstOrDefault(x => x.AbsoluteId == source.AbsoluteId) ?? source;

			var groups = sources.Select(groupOf).Where(x => x != null).Distinct();
			ISignalSourceGroup group;
			if (source == entity.DefaultAes18Source)
				group = groups.OfType<AES3SourceGroup>().FirstOrDefault();
			else if (source == entity.DefaultUsb18Source)
				group = groups.OfType<USBSourceGroup>().FirstOrDefault();
			else if (source == entity.DefaultAnalog18SignalSource)
				group = groups.OfType<AnalogSourceGroup>().FirstOrDefault();
			else if (source == entity.DefaultDante18SignalSource || source == entity.DefaultAes6718SignalSource)
				group = groups.OfType<DigitalSourceGroup>().FirstOrDefault(x => x.Offset == 0);
			else if (source == entity.DefaultDante916SignalSource)
				group = groups.OfType<DigitalSourceGroup>().FirstOrDefault(x => x.Offset != 0);
			else
				group = null;

			// The default source stands for the input's own channel of the group.
			return group?.Sources.ElementAtOrDefault(row.Channel);
		}

		private static ISignalSourceGroup groupOf(ISignalSource source)
		{
			return source?.SignalSourceGroup ?? source?.ParentOrDefault<ISignalSourceGroup>();
		}

		/// <summary>
		/// Groups of one kind on different devices are told apart by kind and offset only.
		/// </summary>
		private static (System.Type, int) groupKey(ISignalSource source)
		{
			var group = groupOf(source);
			return (group?.GetType(), group?.Offset ?? -1);
		}
		#endregion
	}
}
