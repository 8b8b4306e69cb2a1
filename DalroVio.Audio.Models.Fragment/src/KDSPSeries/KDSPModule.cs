/*
 * Exposes a KDSP amplifier's input-stage settings (AES3 gain, AES3 no-link behaviour, channel
 * source, main delay, sound speed, input processing and limiter linking) as remoteable components,
 * and keeps their remote state in line with the device. Each component's setter sends a command
 * through the owning KDSPAmplifier with InvokeCommandAndUpdateKDSPCounter. The four lockable
 * components also have a locking setter that rewrites the amplifier's common locking collection.
 * Status updates drive a CRC check: when the device's input-processing CRC changes, the module
 * either marks its edits as applied or asks the device for the input-processing subset. Common
 * status replies then fill the remote states, and preset or locking collections are built from the
 * editable states.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands.KDSP;
using DalroVio.Audio.Common.Commands.KDSP.Common;
using DalroVio.Audio.Common.Commands.PresetLocking;
using DalroVio.Audio.Common.Commands.PresetLocking.KDSP;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common.Operations.KDSP;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.KSeries;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using IComponent = DalroVio.Entities.Components.IComponent;
namespace DalroVio.Audio.Models.KDSPSeries;
public class KDSPModule : KModule, IProvideId
{
	private const bool RESET_DEADLINE = false;

	/// <summary>
	/// Last input-processing CRC seen in a device status. Null means none is known: at
	/// construction, after link down and after _AllowRemoteStatesRefresh. The next refresh pass
	/// then requests the subset instead of comparing CRCs.
	/// </summary>
	private readonly ThreadSafe<ushort?> m_CRC;
	/// <summary>
	/// Time of the last refresh pass in OnUpdateStatusOperation; only compared when
	/// GetMaximumRefreshDelay returns a value.
	/// </summary>
	private DateTime m_LastRefresh;
	/// <summary>
	/// Version taken from the last common status; _GetModulePresetParameters falls back to 0 while
	/// none has arrived.
	/// </summary>
	private ushort? m_ParametersVersion;

	/// <summary>
	/// Delay passed with the forced GetStatus that is sent when the device CRC matches neither the
	/// stored CRC nor the locally computed one.
	/// </summary>
	private static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(250d);

	/// <summary>
	/// A KDSP module holds its DSP channels in the order given; the parameters CRC is unknown
	/// until the device reports it.
	/// </summary>
	public KDSPModule(params KDSPChannel[] channels)
		: base(channels)
	{
		m_CRC = new ThreadSafe<ushort?>(null);
	}

	/// <summary>
	/// Returns null, so the time-based condition in OnUpdateStatusOperation never holds and only
	/// _CheckKDSPCanModify can start a refresh pass.
	/// </summary>
	private static TimeSpan? GetMaximumRefreshDelay()
	{
		return default;
	}

	[Obsolete("MainDelay is not used anymore")]
	public RemoteableComponent.WithCommand<double> MainDelay { get; private set; }

	public RemoteableComponent.WithCommand<double> SoundSpeed { get; private set; }

	public LockableRemoteableComponent.WithCommand<double> AES3Gain { get; private set; }

	public LockableRemoteableComponent.WithCommand<ChannelSource> ChannelSource { get; private set; }

	public LockableRemoteableComponent.WithCommand<AES3NoLinkBehaviour> AES3NoLinkBehaviour { get; private set; }

	public LockableRemoteableComponent.WithCommand<bool> InputProcessingEnable { get; private set; }

	public RemoteableComponent.WithCommand<bool> PowerLimitersLinkingEnable { get; private set; }

	/// <summary>
	/// The module's identifier is its Index converted to uint.
	/// </summary>
	public uint MyId => (uint)Index;

	private IEnumerable<IComponent> GetBaseComponents()
	{
		return base.GetComponents();
	}

	/// <summary>
	/// Yields the base components first, then this module's seven components, including the
	/// obsolete MainDelay.
	/// </summary>
	protected override IEnumerable<IComponent> GetComponents()
	{
		foreach (var component in GetBaseComponents())
		{
			yield return component;
		}
		yield return AES3Gain;
		yield return AES3NoLinkBehaviour;
		yield return ChannelSource;
		yield return MainDelay;
		yield return SoundSpeed;
		yield return InputProcessingEnable;
		yield return PowerLimitersLinkingEnable;
	}

	protected override void Initialize()
	{
		// Every later cast of base.Amplifier to KDSPAmplifier in this class relies on this check.
		if (!(base.Amplifier is KDSPAmplifier))
		{
			throw new InvalidOperationException("KDSPModule component container can be only used inside a KDSPAmplifier component container");
		}
	}

	protected override void InitializeComponents()
	{
		base.InitializeComponents();
		var amplifier = (KDSPAmplifier)base.Amplifier;
		var model = (BaseKDSPModel)base.Amplifier.Model;
		// Each lockable component gets the amplifier's common lock code, state details from the
		// model for its descriptor, a value setter and a locking setter.
		AES3Gain = new LockableRemoteableComponent.WithCommand<double>(amplifier.CommonLockCode, this, model.GetStateDetails<NumericalChangeableStateDetails>(KdspAES3GainStateDescriptor.Instance), delegate(double value)
		{
			amplifier.InvokeCommandAndUpdateKDSPCounter(new SetAES3Gain(value));
		}, delegate(LockingType value)
		{
			// Read-modify-write: the current common locking collection is fetched and only one
			// field is changed, so the other locking values are sent back unchanged in
			// SetCommonLocking.
			CommonLockingParametersCollection commonLockingParameters = amplifier._GetCommonLockingParameters();
			commonLockingParameters.AES3Gain = value;
			amplifier.InvokeCommandAndUpdateKDSPCounter(new SetCommonLocking(commonLockingParameters));
		});
		AES3NoLinkBehaviour = new LockableRemoteableComponent.WithCommand<AES3NoLinkBehaviour>(amplifier.CommonLockCode, this, model.GetStateDetails<EnumerableStateDetails<AES3NoLinkBehaviour>>(DalroVio.Audio.Models.Components.Descriptors.AES3NoLinkBehaviourStateDescriptor.Instance), delegate(AES3NoLinkBehaviour value)
		{
			amplifier.InvokeCommandAndUpdateKDSPCounter(new SetAES3NoLinkBehaviour(value));
		}, delegate(LockingType value)
		{
			CommonLockingParametersCollection commonLockingParameters = amplifier._GetCommonLockingParameters();
			commonLockingParameters.AES3IfNoLinkBehaviour = value;
			amplifier.InvokeCommandAndUpdateKDSPCounter(new SetCommonLocking(commonLockingParameters));
		});
		ChannelSource = new LockableRemoteableComponent.WithCommand<ChannelSource>(amplifier.CommonLockCode, this, model.GetStateDetails<EnumerableStateDetails<ChannelSource>>(ChannelSourceStateDescriptor.Instance), delegate(ChannelSource value)
		{
			amplifier.InvokeCommandAndUpdateKDSPCounter(new SetChannelSource(value));
		}, delegate(LockingType value)
		{
			CommonLockingParametersCollection commonLockingParameters = amplifier._GetCommonLockingParameters();
			commonLockingParameters.ChannelSource = value;
			amplifier.InvokeCommandAndUpdateKDSPCounter(new SetCommonLocking(commonLockingParameters));
		});
		MainDelay = new RemoteableComponent.WithCommand<double>(this, model.GetStateDetails<NumericalChangeableStateDetails>(MainDelayStateDescriptor.Instance), delegate(double value)
		{
			amplifier.InvokeCommandAndUpdateKDSPCounter(new SetMainDelay(value));
		});
		SoundSpeed = new RemoteableComponent.WithCommand<double>(this, model.GetStateDetails<NumericalChangeableStateDetails>(SoundSpeedStateDescriptor.Instance), delegate(double value)
		{
			// The value is cast to short before sending, so any fraction is dropped, e.g. 343.7
			// becomes 343.
			amplifier.InvokeCommandAndUpdateKDSPCounter(new SetSoundSpeed((short)value));
		});
		InputProcessingEnable = new LockableRemoteableComponent.WithCommand<bool>(amplifier.CommonLockCode, this, model.GetStateDetails<BooleanStateDetails>(InputProcessingEnableStateDescriptor.Instance), delegate(bool value)
		{
			// One command carries both flags, so each of the two setters sends the other
			// component's current editable state with its own new value. The delegate reads
			// PowerLimitersLinkingEnable when it runs, after that property has been assigned
			// below.
			amplifier.InvokeCommandAndUpdateKDSPCounter(new SetInputProcessingEnableAndPowerLimitersLinking(value, PowerLimitersLinkingEnable.EditableState));
		}, delegate(LockingType value)
		{
			CommonLockingParametersCollection commonLockingParameters = amplifier._GetCommonLockingParameters();
			commonLockingParameters.IsInputProcessingEnabled = value;
			amplifier.InvokeCommandAndUpdateKDSPCounter(new SetCommonLocking(commonLockingParameters));
		});
		PowerLimitersLinkingEnable = new RemoteableComponent.WithCommand<bool>(this, model.GetStateDetails<BooleanStateDetails>(LimitersLinkingStateDescriptor.Instance), delegate(bool value)
		{
			amplifier.InvokeCommandAndUpdateKDSPCounter(new SetInputProcessingEnableAndPowerLimitersLinking(InputProcessingEnable.EditableState, value));
		});
		// Each component gets IsNotInitializing as its synchronization condition, which is false
		// while the amplifier is initializing.
		AES3Gain.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
		AES3Gain.RequestSynchronizeLockingOnEditableLockingStateChanging(IsNotInitializing);
		AES3NoLinkBehaviour.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
		AES3NoLinkBehaviour.RequestSynchronizeLockingOnEditableLockingStateChanging(IsNotInitializing);
		ChannelSource.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
		ChannelSource.RequestSynchronizeLockingOnEditableLockingStateChanging(IsNotInitializing);
		MainDelay.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
		SoundSpeed.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
		InputProcessingEnable.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
		InputProcessingEnable.RequestSynchronizeLockingOnEditableLockingStateChanging(IsNotInitializing);
		PowerLimitersLinkingEnable.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
		// ChannelSource was built with the enhanced descriptor; this switches it to the legacy one
		// if the amplifier lacks enhanced channel-source modes. The handler subscribed next
		// repeats the switch whenever that capability changes.
		UpdateChannelSourceStateDetails();
		base.Amplifier.PropertyChanged += OnAmplifierPropertyChanged;
	}

	private bool IsNotInitializing()
	{
		return !base.Amplifier.IsInitializing;
	}

	/// <summary>
	/// Swaps state details when either capability flag on the amplifier changes; other property
	/// changes are ignored.
	/// </summary>
	private void OnAmplifierPropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		if (e.PropertyName.Equals("SupportsEnhancedChannelSourceModes"))
		{
			UpdateChannelSourceStateDetails();
		}
		if (e.PropertyName.Equals("SupportsEnhancedPowerLimiterFeatures"))
		{
			UpdateEnhancedPowerLimiterStateDetails();
		}
	}

	private void UpdateEnhancedPowerLimiterStateDetails()
	{
		var model = (IComponentAwareEntityModel)base.Amplifier.Model;
		// Picks the enhanced or the legacy limiter-linking descriptor, depending on the
		// amplifier's capability flag.
		PowerLimitersLinkingEnable.UpdateStateDetails((((KDSPAmplifier)base.Amplifier).SupportsEnhancedPowerLimiterFeatures) ? model.GetStateDetails<BooleanStateDetails>(LimitersLinkingStateDescriptor.Instance) : model.GetStateDetails<BooleanStateDetails>(LegacyLimitersLinkingStateDescriptor.Instance));
	}

	private void UpdateChannelSourceStateDetails()
	{
		var model = (IComponentAwareEntityModel)base.Amplifier.Model;
		ChannelSource.UpdateStateDetails((((KDSPAmplifier)base.Amplifier).SupportsEnhancedChannelSourceModes) ? model.GetStateDetails<EnumerableStateDetails<ChannelSource>>(ChannelSourceStateDescriptor.Instance) : model.GetStateDetails<EnumerableStateDetails<ChannelSource>>(LegacyChannelSourceStateDescriptor.Instance));
	}

	/// <summary>
	/// Delegates to each KDSPChannel in turn; OfType skips any channel of another type.
	/// </summary>
	internal void _PopulateGeneralLockingParameters(GeneralLockingParametersCollection collection)
	{
		foreach (var item in base.Channels.OfType<KDSPChannel>())
		{
			item._PopulateGeneralLockingParameters(collection);
		}
	}

	internal CommonParametersCollection _GetModulePresetParameters()
	{
		// The version comes from the last common status, or 0 if none has arrived. Locking is
		// filled only for the four lockable components.
		return new CommonParametersCollection(m_ParametersVersion ?? 0)
		{
			AES3Gain = AES3Gain.EditableState,
			AES3NoLinkBehaviour = AES3NoLinkBehaviour.EditableState,
			MainDelay = MainDelay.EditableState,
			SoundSpeed = SoundSpeed.EditableState,
			Source = ChannelSource.EditableState,
			IsInputProcessingEnabled = InputProcessingEnable.EditableState,
			AreLimitersLinked = PowerLimitersLinkingEnable.EditableState,
			Locking = {
				AES3Gain = AES3Gain.EditableLocking,
				AES3IfNoLinkBehaviour = AES3NoLinkBehaviour.EditableLocking,
				ChannelSource = ChannelSource.EditableLocking,
				IsInputProcessingEnabled = InputProcessingEnable.EditableLocking
			}
		};
	}

	internal CommonLockingParametersCollection _GetModuleLockingParameters()
	{
		return new CommonLockingParametersCollection
		{
			AES3Gain = AES3Gain.EditableLocking,
			AES3IfNoLinkBehaviour = AES3NoLinkBehaviour.EditableLocking,
			ChannelSource = ChannelSource.EditableLocking,
			IsInputProcessingEnabled = InputProcessingEnable.EditableLocking
		};
	}

	/// <summary>
	/// Local CRC over the amplifier's common parameters. OnUpdateStatusOperation compares it with
	/// the CRC the device reports.
	/// </summary>
	protected ushort ComputeEditableStateCRC()
	{
		return ((KDSPAmplifier)base.Amplifier)._GetCommonParameters().GetCRC();
	}

	/// <summary>
	/// Used when the device's CRC equals the locally computed one: the device already holds the
	/// editable values, so these are copied into remote state without a query. This covers the
	/// amplifier's DSPEnable and InputRouting as well as this module's components and lockings.
	/// </summary>
	private void RealignRemoteStateUsingEditableState()
	{
		var amplifier = (KDSPAmplifier)base.Amplifier;
		amplifier.DSPEnable.UpdateRemoteState(amplifier.DSPEnable.EditableState);
		amplifier.InputRouting.UpdateRemoteState(amplifier.InputRouting.EditableState);
		// MainDelay is the only component checked for null here.
		if (MainDelay != null)
		{
			MainDelay.UpdateRemoteState(MainDelay.EditableState);
		}
		SoundSpeed.UpdateRemoteState(SoundSpeed.EditableState);
		AES3Gain.UpdateRemoteState(AES3Gain.EditableState);
		ChannelSource.UpdateRemoteState(ChannelSource.EditableState);
		AES3NoLinkBehaviour.UpdateRemoteState(AES3NoLinkBehaviour.EditableState);
		InputProcessingEnable.UpdateRemoteState(InputProcessingEnable.EditableState);
		PowerLimitersLinkingEnable.UpdateRemoteState(PowerLimitersLinkingEnable.EditableState);
		AES3Gain.UpdateRemoteLocking(AES3Gain.EditableLocking);
		AES3NoLinkBehaviour.UpdateRemoteLocking(AES3NoLinkBehaviour.EditableLocking);
		ChannelSource.UpdateRemoteLocking(ChannelSource.EditableLocking);
		InputProcessingEnable.UpdateRemoteLocking(InputProcessingEnable.EditableLocking);
	}

	private ushort? GetCRC()
	{
		return m_CRC.Value;
	}

	private void SetCRC(ushort? crc)
	{
		m_CRC.Value = crc;
	}

	/// <summary>
	/// Clearing the CRC makes the next refresh pass treat it as unknown. It then sends a GetStatus
	/// for input processing, unless the amplifier is initializing. Each KDSP channel is reset the
	/// same way.
	/// </summary>
	internal void _AllowRemoteStatesRefresh()
	{
		SetCRC(null);
		foreach (var item in base.Channels.OfType<KDSPChannel>())
		{
			item._AllowRemoteStatesRefresh();
		}
	}

	/// <summary>
	/// After link down the stored CRC and all remote states are discarded. The first status after
	/// reconnection then starts from an unknown CRC.
	/// </summary>
	protected override void OnLinkDown()
	{
		base.OnLinkDown();
		SetCRC(null);
		AES3Gain.InvalidateRemoteState();
		AES3NoLinkBehaviour.InvalidateRemoteState();
		ChannelSource.InvalidateRemoteState();
		MainDelay.InvalidateRemoteState();
		SoundSpeed.InvalidateRemoteState();
		InputProcessingEnable.InvalidateRemoteState();
		PowerLimitersLinkingEnable.InvalidateRemoteState();
	}

	protected override bool OnUpdateStatusOperation(UpdateStatus operation)
	{
		if (base.OnUpdateStatusOperation(operation))
		{
			var amplifier = (KDSPAmplifier)base.Amplifier;
			var status = (AdvancedAudioDeviceStatus)operation.Status;
			ushort value;
			// The KDSP modifications counter is null when the status has no entry for it. It is
			// passed to _CheckKDSPCanModify, which decides whether a refresh pass runs.
			ushort? counter = (status.Counters.TryGetValue((byte)StatusCounters.KDSPModificationsCounter, out value)) ? new ushort?(value) : null;
			var maximumRefreshDelay = GetMaximumRefreshDelay();
			if ((maximumRefreshDelay.HasValue && DateTime.Now - m_LastRefresh > maximumRefreshDelay.Value) || amplifier._CheckKDSPCanModify(counter))
			{
				amplifier._GetKDSPModificationsCounter();
				m_LastRefresh = DateTime.Now;
				ushort crcValue;
				// The input-processing CRC is read from CRC slot 0 of the status.
				ushort? inputProcessingCRC = status.CRCs.TryGetValue(0, out crcValue) ? new ushort?(crcValue) : null;
				ushort? remoteCRC = GetCRC();
				// If either CRC is unknown, no comparison is possible. The subset is requested and
				// the reported CRC is stored, even if it is null, so a missing CRC leads to
				// another request on the next pass.
				if (!remoteCRC.HasValue || !inputProcessingCRC.HasValue)
				{
					if (!base.Amplifier.IsInitializing)
					{
						base.Amplifier.InvokeCommand(new GetStatus(ParametersSubset.InputProcessing));
					}
					SetCRC(inputProcessingCRC);
				}
				else if (remoteCRC.Value != inputProcessingCRC.Value)
				{
					var crc = ComputeEditableStateCRC();
					if (crc == inputProcessingCRC.Value)
					{
						RealignRemoteStateUsingEditableState();
					}
					else if (amplifier._CheckKDSPCanModify(counter))
					{
						base.Amplifier.InvokeCommand(new GetStatus(ParametersSubset.InputProcessing), force: true, m_InvokeDelay);
					}
					SetCRC(inputProcessingCRC);
				}
			}
			// Returns true whenever the base handled the operation, whether or not a refresh ran.
			return true;
		}
		return false;
	}

	internal bool _UpdateCommonStatusOperationHandler(UpdateCommonStatus operation)
	{
		// The version is stored before the states are applied, so later preset collections carry
		// the device's version.
		m_ParametersVersion = operation.Parameters.Version;
		return OnUpdateCommonStatusOperation(operation);
	}

	/// <summary>
	/// Copies all seven values and the four locking values from the device into remote state;
	/// derived classes can extend this.
	/// </summary>
	protected virtual bool OnUpdateCommonStatusOperation(UpdateCommonStatus operation)
	{
		AES3Gain.UpdateRemoteState(operation.Parameters.AES3Gain);
		AES3NoLinkBehaviour.UpdateRemoteState(operation.Parameters.AES3NoLinkBehaviour);
		MainDelay.UpdateRemoteState(operation.Parameters.MainDelay);
		SoundSpeed.UpdateRemoteState(operation.Parameters.SoundSpeed);
		ChannelSource.UpdateRemoteState(operation.Parameters.Source);
		InputProcessingEnable.UpdateRemoteState(operation.Parameters.IsInputProcessingEnabled);
		PowerLimitersLinkingEnable.UpdateRemoteState(operation.Parameters.AreLimitersLinked);
		AES3Gain.UpdateRemoteLocking(operation.Parameters.Locking.AES3Gain);
		AES3NoLinkBehaviour.UpdateRemoteLocking(operation.Parameters.Locking.AES3IfNoLinkBehaviour);
		ChannelSource.UpdateRemoteLocking(operation.Parameters.Locking.ChannelSource);
		InputProcessingEnable.UpdateRemoteLocking(operation.Parameters.Locking.IsInputProcessingEnabled);
		return true;
	}

	/// <summary>
	/// Values are written as editable states, which can trigger synchronization once the amplifier
	/// is not initializing. Locking values go straight into remote locking.
	/// </summary>
	public void ImportParameters(CommonParametersCollection collection)
	{
		AES3Gain.EditableState = collection.AES3Gain;
		AES3NoLinkBehaviour.EditableState = collection.AES3NoLinkBehaviour;
		MainDelay.EditableState = collection.MainDelay;
		SoundSpeed.EditableState = collection.SoundSpeed;
		ChannelSource.EditableState = collection.Source;
		InputProcessingEnable.EditableState = collection.IsInputProcessingEnabled;
		PowerLimitersLinkingEnable.EditableState = collection.AreLimitersLinked;
		AES3Gain.UpdateRemoteLocking(collection.Locking.AES3Gain);
		AES3NoLinkBehaviour.UpdateRemoteLocking(collection.Locking.AES3IfNoLinkBehaviour);
		ChannelSource.UpdateRemoteLocking(collection.Locking.ChannelSource);
		InputProcessingEnable.UpdateRemoteLocking(collection.Locking.IsInputProcessingEnabled);
	}

	internal bool _UpdateChannelStatusOperationHandler(UpdateChannelStatus operation)
	{
		var getStatus = (GetStatus)operation.Command;
		// Only subset value 0 and MixerOutput are handled here; any other subset returns false.
		if (getStatus.Subset != 0 && getStatus.Subset != ParametersSubset.MixerOutput)
		{
			return false;
		}
		// Subset value 0 goes to the channel at index 0 and MixerOutput to the channel at index 1,
		// so the module needs a second channel for mixer-output updates.
		var index = ((getStatus.Subset != 0) ? 1 : 0);
		if (OnUpdateChannelStatusOperation(operation))
		{
			return ((KDSPChannel)base.Channels[index])._UpdateChannelStatusOperationHandler(operation);
		}
		return false;
	}

	/// <summary>
	/// Hook that lets derived modules stop the channel update by returning false; by default every
	/// update is passed on.
	/// </summary>
	protected virtual bool OnUpdateChannelStatusOperation(UpdateChannelStatus operation)
	{
		return true;
	}
}
