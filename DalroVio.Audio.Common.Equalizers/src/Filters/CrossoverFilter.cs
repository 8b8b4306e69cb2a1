using System;
using System.Collections.Generic;
using System.ComponentModel;

using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Commands;
using DalroVio.Audio.Common.Equalizers.Filters.Components;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using IComponent = DalroVio.Entities.Components.IComponent;
using IEditableComponent = DalroVio.Entities.Components.IEditableComponent;
using Generic = DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Equalizers.Filters;

/// <summary>
/// An editable digital crossover filter with the specified <see cref="StateDetailsEnum "/>.
/// </summary>
public partial class CrossoverFilter : EditableFilter, ICrossoverFilter
{
	#region Internal Types

	public enum StateDetailsEnum
	{
		Frequency,
		Frequency400,
		Slope,
		Kind,
		Alignment,
		LinkwitzRileySlope,
		KindLowPass,
		KindHighPass,
		// DalroVio.Audio.Models.Ipal's IPAL equalizer's names for the two kinds.
		HIGH_PASS = KindHighPass,
		LOW_PASS = KindLowPass,
		// The Flexa equalizers' names for the two kinds.
		HighPass = KindHighPass,
		LowPass = KindLowPass,
		IsCrossoverFilter = KindHighPass,
		LpFilter = KindLowPass,
	}


	#endregion

	private readonly StateDetailsEnum m_kind = StateDetailsEnum.KindHighPass;
	#region ICrossoverFilter

	Generic::IEditableComponent<CrossoverFilterAlignment> ICrossoverFilter.Alignment => Alignment;

	#endregion

	#region IEqualizerFilter

	int IEqualizerFilter.Id
	{
		get => Index;
		set { }
	}

	Generic::IEditableComponent<bool> IEqualizerFilter.Enable => Enable;

	Generic::IEditableComponent<double> IEqualizerFilter.Frequency => Frequency;

	Generic::IEditableComponent<double> IEqualizerFilter.Slope => Slope;

	bool IEqualizerFilter.IsAvailable { get => true; set { } }

	#endregion

	#region Properties

	public CrossoverFilterKind Kind { get; private set; }

	public Alignment Alignment { get; protected set; }

	public Frequency Frequency { get; protected set; }

	public Slope Slope { get; protected set; }

	#endregion
	#region Constructor

	public CrossoverFilter(
		string                       blockId,
		IEnumerable<IComponent> components,
		IComponentContainer          parent,
		StateDetailsEnum kind = StateDetailsEnum.KindHighPass) : base(blockId, components, parent)
	{
		// Any value other than KindHighPass, including the non-kind members, yields a low-pass
		// filter.
		m_kind = kind;
		Kind   = m_kind == StateDetailsEnum.KindHighPass ? CrossoverFilterKind.HighPass : CrossoverFilterKind.LowPass;
	}

	#endregion
	
	#region Event Handlers

	private void OnPropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
	{
		if (e.PropertyName.Equals(nameof(Alignment.EditableState)))
		{
			ReEvaluateEditableStates();
		}
	}
	/// <summary>
	/// Alignment decides the allowed ranges. Linkwitz-Riley uses its own slope details, and ClassD
	/// uses the Frequency400 frequency details.
	/// </summary>
	internal virtual void Alignment_PropertyChanged(object? sender, PropertyChangedEventArgs e)
	{
		if (e.PropertyName == nameof(Alignment.EditableState))
		{
			if (Alignment.EditableState == CrossoverFilterAlignment.LinkwitzRiley)
			{
				Slope.UpdateStateDetails(GetStateDetails<double>(StateDetailsEnum.LinkwitzRileySlope));
			}
			else
			{
				Slope.UpdateStateDetails(GetStateDetails<double>(StateDetailsEnum.Slope));
			}
					
			if (Alignment.EditableState == CrossoverFilterAlignment.ClassD)
			{
				Frequency.UpdateStateDetails(GetStateDetails<double>(StateDetailsEnum.Frequency400));
			}
			else
			{
				Frequency.UpdateStateDetails(GetStateDetails<double>(StateDetailsEnum.Frequency));
			}
		}
	}
	#endregion

	/// <summary>
	/// Every input here must also appear in GetCacheKey, or cached coefficients could be reused for
	/// a different setting.
	/// </summary>
	protected override IFilterCoefficients ComputeCoefficients() => Crossover.GetCoefficients(
		Alignment.EditableState,
		Kind,
		Frequency.EditableState,
		Slope.EditableState
	);

	protected override void DisposeComponents()
	{
		if (Alignment is not null)
		{
			// Unsubscribes both handlers so a disposed filter no longer reacts to alignment
			// changes.
			Alignment.PropertyChanged     -= OnPropertyChanged;
			Alignment.PropertyChanged -= Alignment_PropertyChanged;
		}

		if (Frequency is not null)
		{
			Frequency.PropertyChanged -= OnPropertyChanged;
		}

		if (Slope is not null)
		{
			Slope.PropertyChanged -= OnPropertyChanged;
		}

		base.DisposeComponents();
	}
	
	protected void ReEvaluateEditableStates()
	{
		Frequency.ReEvaluateEditableState();
		Alignment.ReEvaluateEditableState();
		Slope.ReEvaluateEditableState();
	}

	#region Command invocations

	public virtual void AlignmentInvokeCommand(CrossoverFilterAlignment value)
	{
		InvokeCommand(new SetAlignment(value, GetBlockPath() + ".Alignment"));
	}

	#endregion

	/// <summary>
	/// The key uses the same four values as ComputeCoefficients, in the same order.
	/// </summary>
	public override CacheKey GetCacheKey()
	{
		return new CacheKey(new object[]
		{
			Alignment.EditableState,
			Kind, Frequency.EditableState,
			Slope.EditableState
		});
	}

	public override void EnableInvokeCommand(bool value)
	{
		// When enabling, the current parameters are sent first, so the device has them before the
		// enable command is sent.
		if (value)
		{
			Alignment.InvokeCommand(Alignment.EditableState);
			Frequency.InvokeCommand(Frequency.EditableState);
			Slope.InvokeCommand(Slope.EditableState);
		}

		InvokeCommand(new SetEnable(value, GetBlockPath() + ".Enable"));
	}

	public virtual void FrequencyInvokeCommand(double value)
	{
		InvokeCommand(new SetFrequency(value, GetBlockPath() + ".Frequency"));
	}

	public virtual void SlopeInvokeCommand(double value)
	{
		// The device command takes an integer, so a fractional slope is truncated toward zero, for
		// example 12.9 becomes 12.
		InvokeCommand(new SetSlopeInt((int)value, GetBlockPath() + ".Slope"));
	}

	public override void SetStatus(BaseStatus status, StatusOperation operation = default)
	{
		var key = Alignment.Name.ToLower();
		// Alignment is applied before the base settings, so its property-changed handler can
		// update the frequency and slope ranges before those values are restored.
		if (status.Registry.ContainsKey(key))
		{
			((IEditableComponent)Alignment).EditableState = status.Registry[key];
		}

		base.SetStatus(status, operation);
	}

	public override void Reset()
	{
		base.Reset();

		// Reset runs after base.Reset; components or state details that are not set are skipped
		// instead of throwing. Alignment goes first, so Frequency takes the default of the range
		// that the default alignment selects.
		if (Alignment != null && Alignment.StateDetails != null)
		{
			Alignment.EditableState = Alignment.StateDetails.Default;
		}

		if (Frequency != null && Frequency.StateDetails != null)
		{
			Frequency.EditableState = Frequency.StateDetails.Default;
		}

		if (Slope != null && Slope.StateDetails != null)
		{
			Slope.EditableState = Slope.StateDetails.Default;
		}
	}

	protected override void InnerSync(IFilter basedOn)
	{
		// A cast of a non-equalizer filter throws here, so this is meant to be called only after
		// CanSyncFrom returns true.
		var source = (IEqualizerFilter)basedOn;

		Frequency.EditableState = source.Frequency.EditableState;
		Slope.EditableState     = source.Slope.EditableState;
		Enable.EditableState = source.Enable.EditableState;

		// A plain equalizer filter has no alignment, so the current alignment is kept.
		if (basedOn is ICrossoverFilter crossover)
		{
			Alignment.EditableState = crossover.Alignment.EditableState;
		}
	}
	protected override bool CanCheckProcessingFrom(IFilter filter) => filter is ICrossoverFilter;

	/// <summary>
	/// A crossover syncs only from the same kind, so a high-pass filter never takes values from a
	/// low-pass one. Any other equalizer filter is accepted without an alignment.
	/// </summary>
	protected override bool CanSyncFrom(IFilter filter) => filter switch
	{
		ICrossoverFilter crossover  => crossover.Kind == Kind,
		IEqualizerFilter => true,
		_                   => false
	};

	protected override bool InnerIsProcessingEqual(IFilter otherFilter)
	{
		// CanCheckProcessingFrom allows only crossover filters, so this cast holds when that check
		// is made first.
		var other = (ICrossoverFilter)otherFilter;

		return Kind == other.Kind &&
		       Frequency.EditableState == other.Frequency.EditableState &&
		       Slope.EditableState == other.Slope.EditableState &&
		       Enable.EditableState == other.Enable.EditableState &&
		       Alignment.EditableState == other.Alignment.EditableState;
	}
}
