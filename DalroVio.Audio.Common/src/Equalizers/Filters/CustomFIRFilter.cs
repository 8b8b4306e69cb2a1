/*
 * An editable equalizer filter whose response comes directly from a list of FIR taps and a
 * sampling rate. InitializeComponents creates three remote-backed components: sample rate, taps
 * and tap count. Each one is wired to a method that sends a command addressed by the block path.
 * Editing the sample rate or the taps invalidates the cached coefficients, and the taps themselves
 * serve as the coefficients. SetStatus can trim imported taps before the base class applies them,
 * and a pending-taps field holds values that can later be copied into the editable taps or
 * discarded.
 */
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Equalizers.Commands;
using DalroVio.Audio.Common.Filters;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.Extensions;
using DalroVio.Mathematics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Common.Equalizers.Filters
{
	public class CustomFIRFilter: EditableFilter
	{
		public enum StateDetailsEnum
		{
			SampleRate = 0,
			Taps = 1,
			TapsNumber = 2
		}

		public bool LimitImportableTaps { get; set; }
		public int MaximumImportableTaps { get; set; }

		public bool ForceSampleRate { get; set; }
		public SamplingRate ForcedSampleRate { get; set; }

		public RemoteableComponent.WithCommand<SamplingRate> SampleRate { get; set; }

		public DoubleArrayWithPrecisionCompare Taps { get; private set; }

		public NumericComponentInt TapsNumber { get; private set; }

		public bool IsAvailable { get; private set; }
		public bool? IsSupported { get; private set; }

		public bool IsUpdating { get; private set; }

		public CustomFIRFilter(
			string blockId,
			IEnumerable<IComponent> components,
			IComponentContainer parent
		) : base(blockId, components, parent)
		{
			IsAvailable = true;
			ForceSampleRate = false;

			LimitImportableTaps = false;
		}

		private IEnumerable<IComponent> GetBaseComponents()
		{
			return base.GetComponents();
		}

		/// <summary>
		/// Hides the base method rather than overriding it, so a caller holding a base-typed
		/// reference gets only the base list. This version yields every base component first, then
		/// appends SampleRate and Enable.
		/// </summary>
		public new IEnumerable<IComponent> GetComponents()
		{
			foreach (IComponent component in GetBaseComponents())
			{
				yield return component;
			}

			yield return SampleRate;
			yield return Enable;
		}

		/// <summary>
		/// Returns true only when the value actually changed, and raises the property notification
		/// only in that case.
		/// </summary>
		internal bool _SetIsAvailable(bool value)
		{
			if (IsAvailable == value)
			{
				return false;
			}

			IsAvailable = value;
			OnPropertyChanged("IsAvailable");

			return true;
		}

		private void SetIsUpdating(bool value)
		{
			if (IsUpdating == value)
			{
				return;
			}

			IsUpdating = value;
			OnPropertyChanged("IsUpdating");
		}

		/// <summary>
		/// The CRC is folded tap by tap, each tap narrowed to float first, so the checksum reflects
		/// single-precision values. An empty tap list returns 0.
		/// </summary>
		public ushort ComputeTapsCRC()
		{
			ushort result = 0;

			foreach (double tap in Taps.EditableState)
			{
				result = CRC16.Compute(result, new float[] { (float)tap });
			}

			return result;
		}

		protected override void InitializeComponents()
		{
			base.InitializeComponents();
			SampleRate = new RemoteableComponent.WithCommand<SamplingRate>
				(
					this,
					GetStateDetails<SamplingRate>(StateDetailsEnum.SampleRate),
					SampleRateInvokeCommand,
					IsNotInitializing,
					"SamplingRate"
				);
			AddComponent(SampleRate);

			Taps = new DoubleArrayWithPrecisionCompare(
				this,
				GetStateDetails<IEnumerable<double>>(StateDetailsEnum.Taps),
				TapsInvokeCommand,
				IsNotInitializing,
				"Taps"
			);
			AddComponent(Taps);

			TapsNumber = new NumericComponentInt(
				this,
				GetStateDetails<int>(StateDetailsEnum.TapsNumber),
				TapsNumberInvokeCommand,
				IsNotInitializing,
				"TapsNumber"
			);
			AddComponent(TapsNumber);

			// The subscriptions need the components created above, so they must come after them.
			SampleRate.ExecuteOnEditableStateChanged((s, e) => InvalidateCoefficients());
			Taps.ExecuteOnEditableStateChanged((s, e) => InvalidateCoefficients());
		}

		public virtual void SampleRateInvokeCommand(SamplingRate value)
		{
			InvokeCommand(new SetSampleRate(value, GetBlockPath() + ".SamplingRate"));
		}

		public virtual void TapsInvokeCommand(IEnumerable<double> value)
		{
			InvokeCommand(new SetTaps(value, GetBlockPath() + ".Taps"));
		}

		public virtual void TapsNumberInvokeCommand(int value)
		{
			InvokeCommand(new SetIntValue(value, GetBlockPath() + ".TapsNumber"));
		}

		public override void EnableInvokeCommand(bool value)
		{
			// When enabling, the rate, tap count and taps are sent in that order before the enable
			// command, so the target holds the current settings before filtering starts.
			if (value)
			{
				SampleRate.InvokeCommand(SampleRate.EditableState);
				TapsNumber.InvokeCommand(TapsNumber.EditableState);
				Taps.InvokeCommand(Taps.EditableState);
			}
			InvokeCommand(new SetEnable(value, GetBlockPath() + ".Enable"));
		}

		public override void OnInitializationSucceeded(InitializationSucceededEventArgs args)
		{
			// Caps an oversized remote tap count at 2048, both locally and through a sync request.
			// For example, a remote count of 4096 becomes 2048.
			if (TapsNumber.RemoteState > 2048)
			{
				TapsNumber.EditableState = 2048;
				TapsNumber.RequestSynchronize(2048);
			}
		}

		public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.None)
		{
			// When limiting is on, excess taps are cut from the front of the list. For example,
			// with a maximum of 512, 1000 incoming taps keep indices 0 to 511. The cut list keeps
			// List form if it arrived as a List and becomes an array otherwise, and tapsnumber is
			// clamped to the same maximum.
			if (LimitImportableTaps && status.Registry.ContainsKey("taps"))
			{
				if (status.Registry["taps"] is IEnumerable<double>)
				{
					IEnumerable<double> taps = (IEnumerable<double>)status.Registry["taps"];

					if (taps.Count() > MaximumImportableTaps)
					{
						IEnumerable<double> importableTaps = taps.ToSubEnumerable(0, MaximumImportableTaps);

						if (status.Registry["taps"] is List<double>)
						{
							status.Registry["taps"] = importableTaps.ToList();
						}
						else
						{
							status.Registry["taps"] = importableTaps.ToArray();
						}
					}
				}

				if (status.Registry.ContainsKey("tapsnumber") && (int)status.Registry["tapsnumber"] > MaximumImportableTaps)
				{
					status.Registry["tapsnumber"] = MaximumImportableTaps;
				}
			}

			base.SetStatus(status, operation);
		}

		internal void _InitializationCompleted()
		{
		}

		/// <summary>
		/// No design step happens here: the FIR coefficients are the editable taps unchanged.
		/// </summary>
		protected override double[] ComputeCoefficients()
		{
			return Taps.EditableState.AsArray();
		}

		public override void ComputeSamples(double[] coefficients, double input, out double magnitude, out double phase)
		{
			// The enum rate is converted to a frequency so magnitude and phase are evaluated
			// against the filter's own sampling rate.
			CustomFIR.ComputeFrequencyReponseSample(coefficients, input, CustomFIR.GetSamplingFrequency(SampleRate.EditableState), out magnitude, out phase);
		}

		/// <summary>
		/// The key covers only taps and sample rate, the same two states whose edits invalidate
		/// coefficients. TapsNumber does not affect it.
		/// </summary>
		public override CacheKey GetCacheKey()
		{
			return new CacheKey(
				Taps.EditableState,
				SampleRate.EditableState
			);
		}

		/// <summary>
		/// A length mismatch returns true with an empty index list. Otherwise the list holds every
		/// index whose values differ exactly. For example, editable [1,2,3] against remote [1,5,3]
		/// gives [1] and true.
		/// </summary>
		private bool CheckAreTapsDesynchronized(double[] remoteTaps, out List<int> desynchronizedTaps)
		{
			desynchronizedTaps = new List<int>();

			double[] editableTaps = Taps.EditableState.ToArray();

			if (editableTaps.Length != remoteTaps.Length)
			{
				return true;
			}

			for (int i = 0; i < editableTaps.Length; i++)
			{
				if (editableTaps[i] != remoteTaps[i])
				{
					desynchronizedTaps.Add(i);
				}
			}

			return desynchronizedTaps.Count > 0;
		}

		double[] m_pendingTaps;
		/// <summary>
		/// Applies the pending taps once and clears them, so a second call does nothing until new
		/// taps are stored.
		/// </summary>
		internal void _ForceSynchronizeFromCachedRemote()
		{
			if (m_pendingTaps == null)
			{
				return;
			}

			Taps.EditableState = m_pendingTaps;

			m_pendingTaps = null;
		}
		internal void _ClearSynchronizeCache()
		{
			m_pendingTaps = null;
		}

		/// <summary>
		/// Each component is restored to its default only when both the component and its state
		/// details exist.
		/// </summary>
		public override void Reset()
		{
			base.Reset();

			if (Taps != null && Taps.StateDetails != null)
			{
				Taps.EditableState = Taps.StateDetails.Default;
			}

			if (SampleRate != null && SampleRate.StateDetails != null)
			{
				SampleRate.EditableState = SampleRate.StateDetails.Default;
			}

			if (TapsNumber != null && TapsNumber.StateDetails != null)
			{
				TapsNumber.EditableState = TapsNumber.StateDetails.Default;
			}
		}

		/// <summary>
		/// The cast throws for any other filter type, so callers rely on CanSynchFrom first.
		/// Copying the taps with ToList avoids sharing the source filter's sequence.
		/// </summary>
		protected override void InnerSynch(IFilter basedOn)
		{
			CustomFIRFilter customFIRBasedOn = (CustomFIRFilter)basedOn;

			SampleRate.EditableState = customFIRBasedOn.SampleRate.EditableState;
			Enable.EditableState = customFIRBasedOn.Enable.EditableState;
			TapsNumber.EditableState = customFIRBasedOn.TapsNumber.EditableState;
			Taps.EditableState = customFIRBasedOn.Taps.EditableState.ToList();
		}

		/// <summary>
		/// Taps are compared element by element with exact double equality, with no tolerance.
		/// </summary>
		protected override bool InnerIsProcessingEqual(IFilter otherFilter)
		{
			CustomFIRFilter customFIR = (CustomFIRFilter)otherFilter;

			if (SampleRate.EditableState != customFIR.SampleRate.EditableState)
				return false;
			if (Enable.EditableState != customFIR.Enable.EditableState)
				return false;
			// The tap count is compared here as well.
			if (TapsNumber.EditableState != customFIR.TapsNumber.EditableState)
				return false;

			List<double> rhsTaps = Taps.EditableState.ToList();
			List<double> lhsTaps = customFIR.Taps.EditableState.ToList();

			if (rhsTaps.Count != lhsTaps.Count)
				return false;

			for (int i = 0; i < rhsTaps.Count; i++)
			{
				if (rhsTaps[i] != lhsTaps[i])
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Only another CustomFIRFilter passes, which matches the unchecked casts in
		/// InnerIsProcessingEqual and InnerSynch.
		/// </summary>
		protected override bool CanCheckProcessingFrom(IFilter filter)
		{
			return filter is CustomFIRFilter;
		}

		protected override bool CanSynchFrom(IFilter filter)
		{
			return filter is CustomFIRFilter;
		}
	}
}
