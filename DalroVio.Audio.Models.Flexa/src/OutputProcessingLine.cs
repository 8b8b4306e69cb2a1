/*
 * Models one output channel of a Flexa amplifier as an entity. A static register supplies the
 * state details (defaults, bounds and units) for the line's values, and GetStateDetailsInternal
 * checks it before the base class. InnerInitialize builds the meters, links each limiter to an
 * output meter and to its gain reduction meter, and subscribes to output current, output voltage
 * and dip switch changes. DisposeComponents removes those subscriptions. The power meter is
 * derived from the current and voltage readings. Status updates and successful initialization both
 * turn the delay's enable flag on whenever the remote state reports it off.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.Audio.Models.Flexa.Commands;
using DalroVio.Audio.Models.Flexa.Components;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Generic;
using DalroVio.Globalization;
using DalroVio.Mathematics;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Flexa
{
	public partial class OutputProcessingLine : SignalProcessingLine, IHaveRootEntity<Flexa>, IProvideOutputPolarity
	{
		/// <summary>
		/// Same text as the suffix that SetLineName appends to the block path.
		/// </summary>
		public const string LINENAME_NAME = "name";
		/// <summary>
		/// Static, so every OutputProcessingLine instance shares it. Keys are boxed enums, and
		/// boxed enums of different types never compare equal even when their integer values match.
		/// So this class's RailP and BaseSignalOutput's RailP are separate entries with separate
		/// ranges.
		/// </summary>
		private static readonly global::System.Collections.Generic.Dictionary<global::System.Enum, global::DalroVio.Entities.Components.IStateDetails> m_StateDetailsRegister = new global::System.Collections.Generic.Dictionary<global::System.Enum, global::DalroVio.Entities.Components.IStateDetails> {
			{
				// The line name defaults to "-".
				OutputProcessingLine.StateDetailsEnum.Name,
				new global::DalroVio.Entities.Components.Base.StateDetails<string>("-", new global::DalroVio.Generic.StringValueCoercer(2, true, true))
			},
			{
				// Output rail details registered under the base output's enum; this class's own
				// RailP and RailN have separate entries further down.
				global::DalroVio.Audio.Common.BaseSignalOutput.StateDetailsEnum.RailP,
				new global::DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0.0, 0.0, 150.0, 0.01, 5.0, global::DalroVio.Globalization.UnitMeasure.Volt)
			},
			{
				global::DalroVio.Audio.Common.BaseSignalOutput.StateDetailsEnum.RailN,
				new global::DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0.0, 0.0, 200.0, 0.01, 5.0, global::DalroVio.Globalization.UnitMeasure.Volt)
			},
			{
				global::DalroVio.Audio.Common.BaseSignalOutput.StateDetailsEnum.Offset,
				new global::DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0.0, 0.0, 80.0, 0.01, 5.0, global::DalroVio.Globalization.UnitMeasure.Ampere)
			},
			{
				OutputProcessingLine.StateDetailsEnum.W,
				new global::DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0.0, 0.0, 3500.0, 1.0, 100.0, global::DalroVio.Globalization.UnitMeasure.Watt)
			},
			{
				OutputProcessingLine.StateDetailsEnum.NominalImpedance,
				new global::DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0.0, 0.0, 200.0, 0.01, 5.0, global::DalroVio.Globalization.UnitMeasure.Ohm)
			},
			{
				// Every gain reduction meter created in InnerInitialize uses this one entry,
				// thirteen meters in all, so changing these bounds changes all of them.
				OutputProcessingLine.StateDetailsEnum.GainReductionDB,
				new global::DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(1.0, 0.0, 20.0, 0.01, 5.0, global::DalroVio.Globalization.UnitMeasure.Decibel)
			},
			{
				// The only range that goes below zero apart from the rails and ReqRatio. It covers
				// the negated dB values that the Headroom meter's EncodeValue produces.
				OutputProcessingLine.StateDetailsEnum.Headroom,
				new global::DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0.0, -48.0, 18.0, 0.1, 5.0, global::DalroVio.Globalization.UnitMeasure.Decibel)
			},
			{
				OutputProcessingLine.StateDetailsEnum.PilotToneDetection,
				new global::DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0.0, 0.0, 20.0, 0.01, 1.0, global::DalroVio.Globalization.UnitMeasure.Volt)
			},
			{
				OutputProcessingLine.StateDetailsEnum.PilotToneDetectionImpedance,
				new global::DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0.0, 0.0, 200.0, 0.01, 5.0, global::DalroVio.Globalization.UnitMeasure.Ohm)
			},
			{
				// Attack, release and hold share identical details; changing one does not change
				// the others.
				global::DalroVio.Audio.Common.BaseLimiterProcessingBlock.StateDetailsEnum.AttackTime,
				new global::DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0.0, 0.0, 30.0, 0.0001, 0.5, global::DalroVio.Globalization.UnitMeasure.Second)
			},
			{
				global::DalroVio.Audio.Common.BaseLimiterProcessingBlock.StateDetailsEnum.ReleaseTime,
				new global::DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0.0, 0.0, 30.0, 0.0001, 0.5, global::DalroVio.Globalization.UnitMeasure.Second)
			},
			{
				global::DalroVio.Audio.Common.BaseLimiterProcessingBlock.StateDetailsEnum.HoldTime,
				new global::DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0.0, 0.0, 30.0, 0.0001, 0.5, global::DalroVio.Globalization.UnitMeasure.Second)
			},
			{
				// Limiter position is a discrete value rather than a numeric one.
				global::DalroVio.Audio.Common.LimiterProcessingBlock.StateDetailsEnum.Position,
				new global::DalroVio.Audio.Components.Details.DiscreteStateDetails(0, 0, 10)
			},
			{
				OutputProcessingLine.StateDetailsEnum.DipSwitch,
				new global::DalroVio.Audio.Components.Details.EnumerableStateDetails<global::DalroVio.Audio.Common.DipSwitch>(global::DalroVio.Audio.Common.DipSwitch.Disconnected)
			},
			{
				OutputProcessingLine.StateDetailsEnum.Channel,
				new global::DalroVio.Audio.Components.Details.DiscreteStateDetails(0, 0, 7)
			},
			{
				// This class's own rail entries allow negative voltages (-200 to 200), unlike the
				// base output's rail entries above, which start at 0.
				OutputProcessingLine.StateDetailsEnum.RailP,
				new global::DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0.0, -200.0, 200.0, 0.01, 1.0, global::DalroVio.Globalization.UnitMeasure.Volt)
			},
			{
				OutputProcessingLine.StateDetailsEnum.RailN,
				new global::DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0.0, -200.0, 200.0, 0.01, 1.0, global::DalroVio.Globalization.UnitMeasure.Volt)
			},
			{
				global::DalroVio.Audio.Common.DampingControlBlock.StateDetailsEnum.ReqRatio,
				new global::DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0.0, -2.0, 2.0, 0.1, 1.0, global::DalroVio.Globalization.UnitMeasure.Ohm)
			},
			{
				global::DalroVio.Audio.Common.DampingControlBlock.StateDetailsEnum.OptCurve,
				new global::DalroVio.Entities.Components.Base.StateDetails<bool>(false)
			},
			{
				// Damping stability is a string whose default is null, not "-" like Name.
				global::DalroVio.Audio.Common.DampingControlBlock.StateDetailsEnum.Stability,
				new global::DalroVio.Entities.Components.Base.StateDetails<string>(null)
			},
			{
				// The only entry built with BooleanStateDetails; OptCurve above uses the generic
				// StateDetails<bool>.
				OutputProcessingLine.StateDetailsEnum.SignalPresence,
				new global::DalroVio.Audio.Components.Details.BooleanStateDetails(false)
			}
		};

		/// <summary>
		/// Only some members have an entry in the register: Name, NominalImpedance,
		/// GainReductionDB, DipSwitch, RailP, RailN, PilotToneDetection,
		/// PilotToneDetectionImpedance, Channel, W, SignalPresence and Headroom. Lookups for all
		/// others go to the base class. Member order sets the underlying integer values, so
		/// inserting a member in the middle shifts every later value.
		/// </summary>
		public enum StateDetailsEnum
		{
			Name,
			NominalImpedance,
			GainReductionDB,
			SF,
			SI,
			ChannelTemp,
			ChannelTempWarning,
			ChannelTempAlarm,
			DipSwitch,
			RailP,
			RailN,
			PilotToneDetection,
			PilotToneDetectionImpedance,
			Channel,
			W,
			SignalPresence,
			Headroom,
			BRIDGE_LOAD,
			Power,
			MaximumLimiterThreshold,
			MaxAdmittedRmsInOutputPower,
			MaxSpkOutputPower,
			OutputPowerStateDetails,
			TemperatureMax,
			DangerThreshold,
			Watt,
			PowerLimit,
			ProtectionPowerThreshold,
			OutputLoad,
			OutputLimiter,
			DELAY_THRESHOLD,
			PowerLimiter,
			OUTPROCLINE,
			MaxPower,
			OutputPowerGround,
			PowerLimiterThreshold,
			OutputRatedPowerThreshold,
			LoadImpedance_Nominal,
			ResistiveLoadDetector_Limit,
			Power_Value_in_Watts,
			LongTermPowerLimit,
			MAX_POWER,
			ClipLimitFullBridge,
			ClipThresholdFullBridge,
			RmsLimitFullBridgeWatt,
			ClipLimitSingleEnded,
			ClipThresholdSingleEnded,
			PeakLimiterThreshold,
			OutputLimiterPeakLev
		}

		/// <summary>
		/// Checks the static register first and asks the base only when the key is absent. If a key
		/// is present but its details don't implement IStateDetails&lt;T&gt; for the requested T,
		/// the as cast yields null. In that case the base is not consulted.
		/// </summary>
		protected override IStateDetails<T> GetStateDetailsInternal<T>(global::System.Enum objectId)
		{
			global::DalroVio.Entities.Components.Generic.IStateDetails<T> result;
			if (OutputProcessingLine.m_StateDetailsRegister.ContainsKey(objectId))
			{
				result = (OutputProcessingLine.m_StateDetailsRegister[objectId] as global::DalroVio.Entities.Components.Generic.IStateDetails<T>);
			}
			else
			{
				result = base.GetStateDetailsInternal<T>(objectId);
			}
			return result;
		}

		public StringComponent Name { get; private set; }

		public GainProcessingBlock Gain { get; set; }

		public FlexaOutputDelayProcessingBlock Delay { get; set; }

		public PolarityProcessingBlock Polarity { get; set; }

		public DampingControlBlock DampingControl { get; set; }

		public FlexaPowerLimiter PowerLimiter { get; private set; }

		public FlexaCurrentLimiter CurrentLimiter { get; private set; }

		public CurrentLimiterProcessingBlock CurrentClamp { get; private set; }

		public FlexaClipLimiter ClipLimiter { get; private set; }

		public FlexaRmsLimiter RMSLimiter { get; private set; }

		public FlexaPeakLimiter PeakLimiter { get; private set; }

		public FlexaConstrainedPredictiveLimiter ConstrainedPredictiveLimiter { get; private set; }

		public PilotToneGeneratorBlock PilotToneGenerator { get; private set; }

		public PilotToneBlock PilotTone { get; private set; }

		public PilotToneBlock LoadMonitor { get; private set; }

		public SimplePilotToneBlock LoadDetect { get; private set; }

		public LiveImpedanceBlock LiveImpedance { get; private set; }

		public FlexaGainReductionMeter TotalGainReduction { get; private set; }

		public Meter PowerMeter { get; private set; }

		/// <summary>
		/// Changes to this component's RemoteState re-run UpdateMetersStateDetails through
		/// OnZDipSwitchPropertyChanged.
		/// </summary>
		public RemoteComponent<DipSwitch> ZDipSwitch { get; private set; }

		public OutputMuteProcessingBlock Mute { get; set; }

		public Meter Headroom { get; private set; }

		/// <summary>
		/// Get IsDampingUnstable
		/// </summary>
		public RemoteComponent<bool> IsDampingUnstable { get; private set; }

		public FlexaMeter NominalImpedance { get; private set; }

		public FlexaMeter SoaGainReductionThermalLimiter { get; private set; }

		public FlexaMeter SoaGainReductionVoltageHfLimiter { get; private set; }

		public FlexaMeter SoaGainReductionCurrentPeakSdLimiter { get; private set; }

		public FlexaMeter SoaGainReductionCurrentRmsLimiter { get; private set; }

		public FlexaMeter SoaGainReductionCurrentClampLimiter { get; private set; }

		public FlexaMeter SoaGainReductionPowerLimiter { get; private set; }

		public FlexaGainReductionMeter UserGainReductionCurrentLimiterRms { get; private set; }

		public FlexaGainReductionMeter UserGainReductionPowerLimiter { get; private set; }

		public FlexaGainReductionMeter UserGainReductionVoltageLimiterPeak { get; private set; }

		public FlexaGainReductionMeter UserGainReductionVoltageLimiterRms { get; private set; }

		public FlexaGainReductionMeter UserGainReductionCurrentClamp { get; private set; }

		public FlexaGainReductionMeter UserGainReductionClipLimiter { get; private set; }

		public FlexaMeter PilotToneDetectionRms { get; private set; }

		public FlexaMeter PilotToneDetectionImpedanceRms { get; private set; }

		/// <summary>
		/// Settable from within the assembly, unlike the other components, which are private set or
		/// public set.
		/// </summary>
		public RemoteComponent<bool> SignalPresence { get; internal set; }

		/// <summary>
		/// base.InnerInitialize runs first. The wiring below dereferences Output, CurrentLimiter,
		/// CurrentClamp, ClipLimiter, RMSLimiter, PeakLimiter, PowerLimiter and DampingControl,
		/// none of which this method creates, so all of them must be non-null by this point.
		/// </summary>
		protected override void InnerInitialize()
		{
			base.InnerInitialize();
			this.NominalImpedance = new FlexaMeter(this, base.GetStateDetails<double>(OutputProcessingLine.StateDetailsEnum.NominalImpedance), "NominalImpedance");
			this.SoaGainReductionCurrentPeakSdLimiter = new FlexaMeter(this, base.GetStateDetails<double>(OutputProcessingLine.StateDetailsEnum.GainReductionDB), "SoaGainReductionCurrentPeakSdLimiter");
			this.SoaGainReductionVoltageHfLimiter = new FlexaMeter(this, base.GetStateDetails<double>(OutputProcessingLine.StateDetailsEnum.GainReductionDB), "SoaGainReductionVoltageHfLimiter");
			this.SoaGainReductionPowerLimiter = new FlexaMeter(this, base.GetStateDetails<double>(OutputProcessingLine.StateDetailsEnum.GainReductionDB), "SoaGainReductionPowerLimiter");
			this.SoaGainReductionCurrentRmsLimiter = new FlexaMeter(this, base.GetStateDetails<double>(OutputProcessingLine.StateDetailsEnum.GainReductionDB), "SoaGainReductionCurrentRmsLimiter");
			this.SoaGainReductionCurrentClampLimiter = new FlexaMeter(this, base.GetStateDetails<double>(OutputProcessingLine.StateDetailsEnum.GainReductionDB), "SoaGainReductionCurrentClampLimiter");
			this.SoaGainReductionThermalLimiter = new FlexaMeter(this, base.GetStateDetails<double>(OutputProcessingLine.StateDetailsEnum.GainReductionDB), "SoaGainReductionThermalLimiter");
			this.UserGainReductionCurrentLimiterRms = new FlexaGainReductionMeter(this, base.GetStateDetails<double>(OutputProcessingLine.StateDetailsEnum.GainReductionDB), "UserGainReductionCurrentLimiterRms");
			this.UserGainReductionPowerLimiter = new FlexaGainReductionMeter(this, base.GetStateDetails<double>(OutputProcessingLine.StateDetailsEnum.GainReductionDB), "UserGainReductionPowerLimiter");
			this.UserGainReductionVoltageLimiterPeak = new FlexaGainReductionMeter(this, base.GetStateDetails<double>(OutputProcessingLine.StateDetailsEnum.GainReductionDB), "UserGainReductionVoltageLimiterPeak");
			this.UserGainReductionVoltageLimiterRms = new FlexaGainReductionMeter(this, base.GetStateDetails<double>(OutputProcessingLine.StateDetailsEnum.GainReductionDB), "UserGainReductionVoltageLimiterRms");
			// Registered under the name UserGainReductionCurrentLimiterPeak, not the property
			// name, so anything that finds this meter by name must use that string.
			this.UserGainReductionCurrentClamp = new FlexaGainReductionMeter(this, base.GetStateDetails<double>(OutputProcessingLine.StateDetailsEnum.GainReductionDB), "UserGainReductionCurrentLimiterPeak");
			this.UserGainReductionClipLimiter = new FlexaGainReductionMeter(this, base.GetStateDetails<double>(OutputProcessingLine.StateDetailsEnum.GainReductionDB), "UserGainReductionClipLimiter");
			this.TotalGainReduction = new FlexaGainReductionMeter(this, base.GetStateDetails<double>(OutputProcessingLine.StateDetailsEnum.GainReductionDB), "TotalGainReduction");
			this.PowerMeter = new Meter(this, base.GetStateDetails<double>(OutputProcessingLine.StateDetailsEnum.W), "Power");
			this.ZDipSwitch = new RemoteComponent<DipSwitch>(this, base.GetStateDetails<DipSwitch>(OutputProcessingLine.StateDetailsEnum.DipSwitch), "ZDipSwitch");
			// Runs once so the meters match the dip switch before any change event arrives.
			// PilotToneDetectionRms, PilotToneDetectionImpedanceRms and Headroom don't exist yet,
			// so an override that touches them sees null on this first call.
			this.UpdateMetersStateDetails();
			this.ZDipSwitch.PropertyChanged += this.OnZDipSwitchPropertyChanged;
			this.PilotToneDetectionRms = new FlexaMeter(this, base.GetStateDetails<double>(OutputProcessingLine.StateDetailsEnum.PilotToneDetection), "PilotToneDetectionRms");
			this.PilotToneDetectionImpedanceRms = new FlexaMeter(this, base.GetStateDetails<double>(OutputProcessingLine.StateDetailsEnum.PilotToneDetectionImpedance), "PilotToneDetectionImpedanceRms");
			// Headroom is shown as a negated dB value. DecodeValue reverses EncodeValue as long as
			// LinearToDB and DbToLinear are inverses of each other.
			this.Headroom = new Meter(this, base.GetStateDetails<double>(OutputProcessingLine.StateDetailsEnum.Headroom), "Headroom")
			{
				EncodeValue = ((double x) => -ConversionHelper.LinearToDB(x)),
				DecodeValue = ((double x) => ConversionHelper.DbToLinear(-x))
			};
			// Each limiter is paired with the output meter it acts on and the user gain reduction
			// meter that reports its effect. ClipLimiter and PeakLimiter both read VPeak.
			this.CurrentLimiter.LinkedMeter = this.Output.IRms;
			this.CurrentLimiter.LinkedGainReduction = this.UserGainReductionCurrentLimiterRms;
			this.CurrentClamp.LinkedMeter = this.Output.IPeak;
			this.CurrentClamp.LinkedGainReduction = this.UserGainReductionCurrentClamp;
			this.ClipLimiter.LinkedMeter = this.Output.VPeak;
			this.ClipLimiter.LinkedGainReduction = this.UserGainReductionClipLimiter;
			this.RMSLimiter.LinkedMeter = this.Output.VRms;
			this.RMSLimiter.LinkedGainReduction = this.UserGainReductionVoltageLimiterRms;
			this.PeakLimiter.LinkedMeter = this.Output.VPeak;
			this.PeakLimiter.LinkedGainReduction = this.UserGainReductionVoltageLimiterPeak;
			// Both readings are subscribed, so an update to either one recomputes the derived
			// power.
			this.Output.IRms.PropertyChanged += this.OnOutputPropertyChanged;
			this.Output.VRms.PropertyChanged += this.OnOutputPropertyChanged;
			// PowerLimiter reads PowerMeter, which is fed only by OnOutputPropertyChanged, not
			// directly from the device.
			this.PowerLimiter.LinkedMeter = this.PowerMeter;
			this.PowerLimiter.LinkedGainReduction = this.UserGainReductionPowerLimiter;
			// Copied once; later changes to GlobalIndex do not reach DampingControl through this
			// code.
			this.DampingControl.GlobalIndex = this.GlobalIndex;
		}

		/// <summary>
		/// Unsubscribes before the base disposes anything, so the output meters and dip switch stop
		/// holding references to this line's handlers.
		/// </summary>
		protected override void DisposeComponents()
		{
			this.Output.IRms.PropertyChanged -= this.OnOutputPropertyChanged;
			this.Output.VRms.PropertyChanged -= this.OnOutputPropertyChanged;
			this.ZDipSwitch.PropertyChanged -= this.OnZDipSwitchPropertyChanged;
			base.DisposeComponents();
		}

		private void OnZDipSwitchPropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Only RemoteState changes matter; changes to any other property are ignored.
			if (e.PropertyName == "RemoteState")
			{
				this.UpdateMetersStateDetails();
			}
		}

		private void OnOutputPropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "RemoteState")
			{
				// Power is the product of the latest RMS current and RMS voltage. For example, 2 A
				// times 40 V gives 80 W, within the 0 to 3500 W range of the W details. The other
				// factor may come from an older update, because each reading triggers this method
				// separately.
				double remoteState = this.Output.IRms.RemoteState * this.Output.VRms.RemoteState;
				this.PowerMeter.UpdateRemoteState(remoteState);
			}
		}

		protected virtual void UpdateMetersStateDetails()
		{
		}

		/// <summary>
		/// The base status update runs first, and then the delay enable is checked again, so any
		/// status change can turn it back on.
		/// </summary>
		public override void SetStatus(DalroVio.Entities.BaseStatus status, DalroVio.Entities.StatusOperation operation = DalroVio.Entities.StatusOperation.Set)
		{
			base.SetStatus(status, operation);
			this.ensureEqActivation();
		}

		/// <summary>
		/// Acts only when the remote state reports false; it then sets the editable state to true.
		/// When the remote state is already true, nothing is written.
		/// </summary>
		private void ensureEqActivation()
		{
			if (!this.Delay.Enable.RemoteState)
			{
				this.Delay.Enable.EditableState = true;
			}
		}

		public override void OnInitializationSucceeded(DalroVio.Entities.InitializationSucceededEventArgs args)
		{
			base.OnInitializationSucceeded(args);
			this.ensureEqActivation();
		}

		/// <summary>
		/// Looked up on each access instead of being cached, so it follows any change in the
		/// entity's parent chain.
		/// </summary>
		public Flexa RootEntity
		{
			get
			{
				return this.ParentOrDefault<Flexa>(null);
			}
		}

		/// <summary>
		/// Both polarity interfaces return the same component, so a change through either one is
		/// visible through the other.
		/// </summary>
		IEditableComponent<bool> DalroVio.Entities.IProvidePolarity.Polarity
		{
			get
			{
				return this.Polarity.Polarity;
			}
		}

		IEditableComponent<bool> DalroVio.Entities.IProvideOutputPolarity.OutPolarity
		{
			get
			{
				return this.Polarity.Polarity;
			}
		}

		/// <summary>
		/// Sends a SetStringValue command that targets this block's path with ".name" appended; for
		/// a block path "P" the target is "P.name".
		/// </summary>
		private void SetLineName(string x)
		{
			base.InvokeCommand(new SetStringValue(x, base.GetBlockPath() + ".name"));
		}
	}
}
