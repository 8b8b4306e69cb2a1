/*
 * Collects the selected amplifiers and speakers that implement ISupportConfigInput and turns their
 * signal sources into per-group gain and delay items, plus combined aux-input and noise-gate
 * states. Most queries re-read the workspace selection each time they run. The aux-input methods
 * instead work on the list cached by SupportAuxInput, so that method must be called first; until
 * then GetAuxState and IsAuxMismatch return false and SetForceAuxIn does nothing. Mismatch methods
 * report whether the selected devices disagree on a value.
 */
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Extensions;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities;
using System;

namespace Armonia.Workspace.ViewModels.RubberBand.Config.InputSub
{
	internal class AmplifierService
	{
		#region Private type definitions

		private readonly Workspace m_workspace;
		/// <summary>
		/// Assigned only by SupportAuxInput and null until then; the other aux methods read this
		/// cache rather than the live selection.
		/// </summary>
		private IEnumerable<AuxInputInfos> m_supportAuxInputs;
		#endregion

		#region Private properties

		private IEnumerable<ISupportConfigInput> m_SelectedAmplifier => m_workspace.SelectedAmplifiers.Merge<object>(m_workspace.SelectedSpeakers).OfType<ISupportConfigInput>();
		private IEnumerable<ISignalSource> m_AllSelectedSignalSources => m_SelectedAmplifier.SelectMany(s => s.GetSignalSources());
		#endregion

		public AmplifierService(Workspace workspace)
		{
			m_workspace = workspace;
		}

		public bool GetAuxState()
		{
			if (m_supportAuxInputs == null || !m_supportAuxInputs.Any())
				return false;

			// The first aux-enable entry stands for the whole selection; IsAuxMismatch reports
			// whether the other entries agree with it.
			return m_supportAuxInputs.SelectMany(sm => sm.AuxInputEnable).First().EditableState;
		}

		public IEnumerable<DelayItem> GetDelays()
		{
			// Yields one DelayItem per parent group, so sources on different devices that share a
			// group AbsoluteId are edited together. The first source supplies the title, value and
			// range. For example, delays of 2.0 and 3.5 in one group give Value 2.0 with
			// IsMismatch set.
			var signalSourcesGroup = m_AllSelectedSignalSources.Select(x => x.Parent<ISignalSourceGroup>()).GroupBy(g => g.AbsoluteId).ToList();

			foreach (var source in signalSourcesGroup)
			{
				var delayRange = (IRangedStateDetails<double>)source.First().Delay.Delay.StateDetails;
				var item = new DelayItem {
					Title = source.First().Description,
					Value = source.First().Delay.Delay.EditableState,
					IsMismatch = !source.Select(s => s.Delay.Delay.EditableState).AllTheSame(),
					Minimum = delayRange.Minimum,
					Maximum = delayRange.Maximum
				};

				// The item receives the delay block of every source in the group, not only the
				// first one.
				item.DelayProcessingBlocks = source.Select(s => s.Delay).ToList();
				yield return item;
			}
		}

		public IEnumerable<GainItem> GetGains()
		{
			// Uses the same grouping as GetDelays; the group whose key is 0 is flagged IsAnalog.
			var signalSourcesGroup = m_AllSelectedSignalSources.Select(x=>x.Parent<ISignalSourceGroup>()).GroupBy(g => g.AbsoluteId).ToList ();

			foreach (var source in signalSourcesGroup)
			{
				var item = new GainItem {
					Title = source.First().Description,
					Value = source.First().Gain.Gain.EditableState,
					IsMismatch = !source.Select(s => s.Gain.Gain.EditableState).AllTheSame(),
					IsAnalog = source.Key == 0
				};

				item.GainProcessingBlocks = source.Select(s => s.Gain).ToList();
				yield return item;
			}
		}

		public bool IsAuxMismatch()
		{
			if (m_supportAuxInputs == null)
				return false;

			return !m_supportAuxInputs.SelectMany(sm => sm.AuxInputEnable).Select(s=>s.EditableState).AllTheSame();
		}

		public bool IsSelectionMisMatch()
		{
			// Groups by each source's own AbsoluteId. If two devices each expose ids 1 and 2, the
			// counts are 2 and 2, so there is no mismatch. If one device lacks id 2, the counts
			// are 2 and 1, so the selection is reported as mismatched.
			var signalSourcesGroup = m_AllSelectedSignalSources.GroupBy(g => g.AbsoluteId).ToList();

			if (signalSourcesGroup.Count > 0)
				return !signalSourcesGroup.Select(s => s.Count()).AllTheSame();

			return false;
		}

		public void SetForceAuxIn(bool value)
		{
			if (m_supportAuxInputs == null)
				return;

			m_supportAuxInputs.SelectMany(sm => sm.AuxInputEnable).ForEach(f=> f.EditableState = value);
		}

		public bool SupportAuxInput()
		{
			// Refreshes the cache that GetAuxState, IsAuxMismatch and SetForceAuxIn read.
			m_supportAuxInputs = m_SelectedAmplifier.Select(sm => sm.GetAuxInputInfos());

			if (m_supportAuxInputs == null || !m_supportAuxInputs.Any())
				return false;

			return m_supportAuxInputs.All(a => a.ImplementIAuxInput);
		}

		public bool SupportNoiseGate()
		{
			// All returns true when nothing is selected.
			return m_SelectedAmplifier.All(x => x.SupportsNoiseGateEnable());
		}

		public bool GetNoiseGateState()
		{
			// FirstOrDefault gives false when nothing is selected.
			return m_SelectedAmplifier.Select(x => x.GetNoiseGateEnable()).FirstOrDefault();
		}

		public bool IsNoiseGateMismatch()
		{
			return !m_SelectedAmplifier.Select(x => x.GetNoiseGateEnable()).AllTheSame();
		}

		public void SetNoiseGateEnable(bool value)
		{
			foreach (var ampli in m_SelectedAmplifier)
				ampli.SetNoiseGateEnable(value);
		}
	}
}
