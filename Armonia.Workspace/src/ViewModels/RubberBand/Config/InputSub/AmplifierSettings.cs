/*
 * Presents the gain, delay, aux-input and noise-gate settings of the selected devices for editing,
 * copying and pasting, and delegates all device access to AmplifierService. RefreshItems rebuilds
 * the item lists and flags whenever the selection changes, on activation and after a paste. Its
 * handlers are hooked to the workspace selection collections while the view is active and unhooked
 * on deactivation or dispose. Copy stores values in the shared clipboard keyed by item position,
 * and paste writes them back by the same positions.
 */
using Armonia.Workspace.States;
using Armonia.Workspace.States.Config;
using Armonia.Workspace.ViewModels.RubberBand.Config.InputSub;
using Caliburn.Micro;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Armonia.Workspace.ViewModels.RubberBand.Config.InputSub
{
	public class AmplifierSettings : BaseRubberBand
	{
		#region Private type definitions
		private readonly AmplifierService m_amplifierService;
		/// <summary>
		/// Count of gain plus delay items, exposed as Settings and compared with the count stored
		/// in the clipboard to decide PasteAlarm.
		/// </summary>
		private int m_amplifierSettingItemCount;
		private bool m_forceAuxIn;
		private bool m_noiseGateEnable;
		private bool m_isAuxInMismatch;
		private bool m_isAuxInSupported;
		private bool m_selectionMismatch;
		private bool m_isNoiseGateMismatch;
		private bool m_isNoiseGateSupported;
		#endregion

		#region Public properties
		public BindableCollection<GainItem> Gains { get;  set; }
		public BindableCollection<DelayItem> Delays { get;  set; }
		/// <summary>
		/// Copy and paste are both refused while this flag is set, which is why its setter
		/// re-evaluates them.
		/// </summary>
		public bool SelectionMismatch
		{
			get { return m_selectionMismatch; }
			set
			{
				if (m_selectionMismatch == value)
					return;

				m_selectionMismatch = value;
				NotifyOfPropertyChange(() => SelectionMismatch);
				UpdateCanPaste();
				UpdateCanCopy();
			}
		}
		public int Settings
		{
			get { return m_amplifierSettingItemCount; }
			set
			{
				if (m_amplifierSettingItemCount == value)
					return;

				m_amplifierSettingItemCount = value;
				NotifyOfPropertyChange(() => Settings);
				UpdateCanPaste();
				UpdateCanCopy();
			}
		}
		public bool ForceAuxIn
		{
			get { return m_forceAuxIn; }
			set
			{
				// An equal value still passes while the devices disagree, so choosing the
				// displayed value pushes it to every selected device and clears the mismatch.
				if (m_forceAuxIn == value && !IsAuxInMismatch)
					return;

				m_forceAuxIn = value;
				NotifyOfPropertyChange(() => ForceAuxIn);

				m_amplifierService.SetForceAuxIn(value);
				IsAuxInMismatch = false;
			}
		}

		public bool NoiseGateEnable
		{
			get { return m_noiseGateEnable; }
			set
			{
				// Same rule as ForceAuxIn: while mismatched, even an unchanged value is written to
				// all selected amplifiers.
				if (m_noiseGateEnable == value && !IsNoiseGateMismatch)
					return;

				m_noiseGateEnable = value;
				NotifyOfPropertyChange(() => NoiseGateEnable);

				m_amplifierService.SetNoiseGateEnable(value);
				IsNoiseGateMismatch = false;
			}
		}
		public bool IsAuxInSupported
		{
			get { return m_isAuxInSupported; }
			set
			{
				if (m_isAuxInSupported == value)
					return;

				m_isAuxInSupported = value;
				NotifyOfPropertyChange(() => IsAuxInSupported);
			}
		}

		public bool IsNoiseGateSupported
		{
			get { return m_isNoiseGateSupported; }
			set
			{
				if (m_isNoiseGateSupported == value)
					return;

				m_isNoiseGateSupported = value;
				NotifyOfPropertyChange(() => IsNoiseGateSupported);
			}
		}

		public bool IsAuxInMismatch
		{
			get { return m_isAuxInMismatch; }
			set
			{
				if (m_isAuxInMismatch == value)
					return;

				m_isAuxInMismatch = value;
				NotifyOfPropertyChange(() => IsAuxInMismatch);
				UpdateOverallMismatch();
			}
		}

		public bool IsNoiseGateMismatch
		{
			get { return m_isNoiseGateMismatch; }
			set
			{
				if (m_isNoiseGateMismatch == value)
					return;

				m_isNoiseGateMismatch = value;
				NotifyOfPropertyChange(() => IsNoiseGateMismatch);
				UpdateOverallMismatch();
			}
		}
		#endregion

		public AmplifierSettings(BaseWorkspaceState parentWorkspaceState)
			: base(parentWorkspaceState)
		{
			Gains = new BindableCollection<GainItem>();
			Delays = new BindableCollection<DelayItem>();

			m_amplifierService = new AmplifierService(CurrentWorkspace);
		}

		protected override void WorkspaceState_SelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Rebuilds the items on a selection change, then re-checks copy and paste because both
			// depend on the selection.
			RefreshItems();
			UpdateCanPaste();
			UpdateCanCopy();
		}

		private void SelectedAmplifiers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			RefreshItems();
			Settings = Gains.Count + Delays.Count;
		}

		private void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// A gain or delay item changing its own mismatch flag can change the overall mismatch.
			if (e.PropertyName == nameof(Item.IsMismatch))
				UpdateOverallMismatch();
		}

		internal void AttachEvents()
		{
			// Unsubscribing first keeps repeated calls from hooking each handler twice.
			DetachEvents();

			CurrentWorkspace.SelectedAmplifiers.CollectionChanged += SelectedAmplifiers_CollectionChanged;
			CurrentWorkspace.SelectedSpeakers.CollectionChanged += SelectedSpeakers_CollectionChanged;
			// Changes to the global selection reuse the speaker handler, which performs the same
			// rebuild and count.
			CurrentWorkspace.SelectedGlobal.CollectionChanged += SelectedSpeakers_CollectionChanged;
		}

		private void SelectedSpeakers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			RefreshItems();
			Settings = Gains.Count + Delays.Count;
		}

		internal void DetachEvents()
		{
			CurrentWorkspace.SelectedAmplifiers.CollectionChanged -= SelectedAmplifiers_CollectionChanged;
			CurrentWorkspace.SelectedSpeakers.CollectionChanged -= SelectedSpeakers_CollectionChanged;
			CurrentWorkspace.SelectedGlobal.CollectionChanged -= SelectedSpeakers_CollectionChanged;
		}

		protected override void Dispose(bool disposing)
		{
			// Only an explicit dispose unhooks from the workspace collections.
			if (disposing)
				DetachEvents();

			base.Dispose(disposing);
		}

		protected override bool EvaluateCanCopy()
		{
			return base.EvaluateCanCopy()
				&& Parent.SelectedItems.Any()
				&& !SelectionMismatch;
		}

		protected override bool EvaluateCanPaste()
		{
			if (!base.EvaluateCanPaste()
				|| SelectionMismatch)
			{
				PasteAlarm = false;
				return false;
			}

			if (!Parent.SelectedItems.Any())
			{
				PasteAlarm = false;
				return false;
			}

			// The alarm is raised when the clipboard was filled from a different number of items
			// than are shown now, for example 4 copied against 3 shown.
			PasteAlarm = !EvaluatePasteAlarm();
			return true;
		}

		protected override bool EvaluateOverallMismatch()
		{
			if (!IsAuxInMismatch
				&& !IsNoiseGateMismatch
				&& !Gains.Any(x => x.IsMismatch)
				&& !Delays.Any(x => x.IsMismatch))
				return false;

			return true;
		}

		protected bool EvaluatePasteAlarm()
		{
			// Reads the item count stored under amplifierSettings by InternalCopyInClipboard.
			m_clipboard.TryGetValue("amplifierSettings", out object value);

			var settingsCount = (int)value;
			var selectedSettings = Settings;

			return settingsCount == selectedSettings;
		}

		protected override bool InternalCopyInClipboard()
		{
			// Values are stored by position (G-0, G-1 and so on; D- for delays), so a paste writes
			// each value onto the item at the same index, whichever device it belongs to.
			for (var index = 0; index < Gains.Count; index++)
				m_clipboard.TryAddOrUpdate(string.Format("G-{0}", index), Gains[index].Value);

			for (var index = 0; index < Delays.Count; index++)
				m_clipboard.TryAddOrUpdate(string.Format("D-{0}", index), Delays[index].Value);

			m_clipboard.TryAddOrUpdate("amplifierSettings", Settings);
			m_clipboard.TryAddOrUpdate("ForceAuxIn", ForceAuxIn);
			m_clipboard.TryAddOrUpdate("NoiseGateEnable", NoiseGateEnable);
			return true;
		}

		protected override bool InternalPasteFromClipboard()
		{
			// Indices missing from the clipboard leave the matching items unchanged.
			for (var index = 0; index < Gains.Count; index++)
				if (m_clipboard.ContainsKey(string.Format("G-{0}", index)))
				{
					var value = m_clipboard[string.Format("G-{0}", index)];
					Gains[index].Value = (double)value;
				}

			for (var index = 0; index < Delays.Count; index++)
				if (m_clipboard.ContainsKey(string.Format("D-{0}", index)))
				{
					var value = m_clipboard[string.Format("D-{0}", index)];
					Delays[index].Value = (double)value;
				}

			// Assigning through the properties rather than the fields pushes the pasted states to
			// the devices.
			ForceAuxIn = Convert.ToBoolean(m_clipboard["ForceAuxIn"]);
			NoiseGateEnable = Convert.ToBoolean(m_clipboard["NoiseGateEnable"]);

			// Reloads the items from the devices so the view reflects the values just written.
			RefreshItems();
			return true;
		}

		protected override bool IsWorkspaceStateSupported(BaseWorkspaceState state)
		{
			return state is ConfigInput;
		}

		protected override void OnActivate()
		{
			base.OnActivate();

			AttachEvents();
			RefreshItems();
		}

		protected override void OnDeactivate(bool close)
		{
			base.OnDeactivate(close);

			DetachEvents();
		}

		public void RefreshItems()
		{
			// Resetting the flags and lists first means each early return below leaves an empty,
			// non-mismatched view.
			SelectionMismatch = false;

			// Old items are unhooked before being dropped so they stop calling
			// item_PropertyChanged.
			foreach (var item in Gains.Merge<Item>(Delays)) item.PropertyChanged -= item_PropertyChanged;
			Gains.Clear();
			Delays.Clear();

			IsAuxInSupported = false;
			IsNoiseGateSupported = false;

			if (!Parent.SelectedItems.Any())
				return;

			// If the devices expose different source sets, no items are built.
			SelectionMismatch = m_amplifierService.IsSelectionMisMatch();
			if (SelectionMismatch)
				return;

			Gains.AddRange(m_amplifierService.GetGains());
			Delays.AddRange(m_amplifierService.GetDelays());

			foreach (var item in Gains.Merge<Item>(Delays))
			{
				// Removing before adding avoids a double subscription.
				item.PropertyChanged -= item_PropertyChanged;
				item.PropertyChanged += item_PropertyChanged;
			}

			// Must run before GetAuxState and IsAuxMismatch, because it fills the service's aux
			// cache that they read.
			IsAuxInSupported = m_amplifierService.SupportAuxInput();
			if (IsAuxInSupported)
			{
				// Sets the field directly, so the setter does not write the read-back state to the
				// devices, then raises the change notification by hand.
				m_forceAuxIn = m_amplifierService.GetAuxState();
				NotifyOfPropertyChange(()=> ForceAuxIn);
				IsAuxInMismatch = m_amplifierService.IsAuxMismatch();
			}

			IsNoiseGateSupported = m_amplifierService.SupportNoiseGate();
			if(IsNoiseGateSupported)
			{
				// Same pattern as ForceAuxIn: the value is read back without being written to the
				// amplifiers.
				m_noiseGateEnable = m_amplifierService.GetNoiseGateState();
				NotifyOfPropertyChange(() => NoiseGateEnable);
				IsNoiseGateMismatch = m_amplifierService.IsNoiseGateMismatch();
			}

			// Recomputes the overall mismatch once all item and toggle flags are set.
			UpdateOverallMismatch();
		}
	}
}
