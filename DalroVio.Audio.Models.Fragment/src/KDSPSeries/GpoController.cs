/*
 * Mirrors a KDSP amplifier channel's sixteen editable tone and load monitoring parameters, and
 * eight read-only alarms and readings, between local components and the device. When an editable
 * component changes, its setter builds a full IEC60849ParametersCollection from all current
 * editable states and asks the parent amplifier to send SetParameters after a short delay. Data
 * from the device comes back through the internal _Update…Handler methods: parameter updates
 * refresh remote states, readings refresh alarms and measurements, a DSP alarm in a status update
 * requests readings, and CRC updates either realign remote from editable state or fetch parameters
 * again. _Initialize sets Channel and creates every component, so the other members that touch
 * components or Channel depend on it having run. m_CRC holds the last device CRC seen and is read
 * and written only by the CRC handler, through GetCRC and SetCRC.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands.IEC60849;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common.Operations.IEC60849;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Extensions;
using DalroVio.FastSerialization;

namespace DalroVio.Audio.Models.KDSPSeries
{
	public sealed class GpoController : ComponentContainer
	{
		/// <summary>
		/// Passed as the third argument of each InvokeCommand call here that also passes a delay;
		/// the one-argument GetParameters call during initialization does not pass it.
		/// </summary>
		const bool RESET_DEADLINE = false;
		/// <summary>
		/// Delay given to every setter's SetParameters command and to the GetParameters request
		/// made on a CRC mismatch.
		/// </summary>
		static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(200.0);

		/// <summary>
		/// Last parameters CRC reported by the device; null means none has been received yet, which
		/// is what sends the CRC handler down its first-time branch.
		/// </summary>
		readonly ThreadSafe<Nullable<ushort>> m_CRC;

		//parameters
		public RemoteableComponent.WithCommand<bool> ToneInputAlarmEnable { get; private set; }
		public RemoteableComponent.WithCommand<double> ToneInputFrequency { get; private set; }
		public RemoteableComponent.WithCommand<double> ToneInputAmplitudeMinimum { get; private set; }
		public RemoteableComponent.WithCommand<double> ToneInputAmplitudeMaximum { get; private set; }
		public RemoteableComponent.WithCommand<bool> ToneOutputEnable { get; private set; }
		public RemoteableComponent.WithCommand<double> ToneOutputAmplitude { get; private set; }
		public RemoteableComponent.WithCommand<double> ToneOutputFrequency { get; private set; }
		public RemoteableComponent.WithCommand<bool> ToneOutputAlarmEnable { get; private set; }
		public RemoteableComponent.WithCommand<double> ToneOutputAmplitudeMinimum { get; private set; }
		public RemoteableComponent.WithCommand<double> ToneOutputAmplitudeMaximum { get; private set; }
		public RemoteableComponent.WithCommand<bool> LoadImpedanceAlarmEnable { get; private set; }
		public RemoteableComponent.WithCommand<double> LoadImpedenceMinimum { get; private set; }
		public RemoteableComponent.WithCommand<double> AveragingInputSpeed { get; private set; }
		public RemoteableComponent.WithCommand<double> AveragingOutputSpeed { get; private set; }
		public RemoteableComponent.WithCommand<double> AveragingImpedenceSpeed { get; private set; }
		public RemoteableComponent.WithCommand<double> LoadImpedenceMaximum { get; private set; }

		public KDSPChannel Channel { get; private set; }

		//read only controller (masked as a component because of the foreseen modifications)
		public RemoteComponent<bool> ToneInVoltageAlarm { get; private set; }

		public RemoteComponent<bool> ToneOutVoltageAlarm { get; private set; }

		public RemoteComponent<bool> ToneOutCurrentAlarm { get; private set; }

		public RemoteComponent<bool> LoadImpedanceAlarm { get; private set; }

		public RemoteComponent<double> ToneInVoltage { get; private set; }

		public RemoteComponent<double> ToneOutVoltage { get; private set; }

		public RemoteComponent<double> ToneOutCurrent { get; private set; }

		public RemoteComponent<double> LoadImpedance { get; private set; }

		/// <summary>
		/// Only the CRC starts out null here; Channel and all components stay null until
		/// _Initialize runs.
		/// </summary>
		internal GpoController() : base()
		{
			m_CRC = new ThreadSafe<Nullable<ushort>>(null);
		}

		/// <summary>
		/// Snapshots only the editable states, keyed by property name, so readings and alarms are
		/// not part of the saved status. The "Impedence" spellings in the keys must stay identical
		/// to those SetStatus reads, or a round trip fails. The operation argument is not used.
		/// </summary>
		public override BaseStatus GetStatus(StatusOperation operation)
		{
			return new BaseStatus()
			{
				Id = this.GetContainerFullName(),
				Registry =
					{
						{"ToneInputAlarmEnable", this.ToneInputAlarmEnable.EditableState},
						{"ToneInputFrequency", this.ToneInputFrequency.EditableState},
						{"ToneInputAmplitudeMinimum", this.ToneInputAmplitudeMinimum.EditableState},
						{"ToneInputAmplitudeMaximum", this.ToneInputAmplitudeMaximum.EditableState},
						{"ToneOutputEnable", this.ToneOutputEnable.EditableState},
						{"ToneOutputAmplitude", this.ToneOutputAmplitude.EditableState},
						{"ToneOutputFrequency", this.ToneOutputFrequency.EditableState},
						{"ToneOutputAlarmEnable", this.ToneOutputAlarmEnable.EditableState},
						{"ToneOutputAmplitudeMinimum", this.ToneOutputAmplitudeMinimum.EditableState},
						{"ToneOutputAmplitudeMaximum", this.ToneOutputAmplitudeMaximum.EditableState},
						{"LoadImpedanceAlarmEnable", this.LoadImpedanceAlarmEnable.EditableState},
						{"LoadImpedenceMinimum", this.LoadImpedenceMinimum.EditableState},
						{"LoadImpedenceMaximum", this.LoadImpedenceMaximum.EditableState},
						{"AveragingInputSpeed", this.AveragingInputSpeed.EditableState},
						{"AveragingOutputSpeed", this.AveragingOutputSpeed.EditableState},
						{"AveragingImpedenceSpeed", this.AveragingImpedenceSpeed.EditableState}
					}
			};
		}

		/// <summary>
		/// Accepts two shapes: a single "data" entry holding a serialized blob, or one registry
		/// entry per parameter under the names GetStatus writes.
		/// </summary>
		public override void SetStatus(BaseStatus status, StatusOperation operation)
		{
			if (status.Registry.TryGetValue("data", out object data))
			{
				// A "data" entry that is not a byte array is ignored and no parameter changes.
				if (data is byte[] buffer)
				{
					using (var reader = new SerializationReader(buffer))
					{
						// The leading Int32 acts as a format marker: only zero or negative values
						// are parsed, and a positive one leaves every parameter unchanged. The
						// fields below are read strictly in this order, bools and doubles
						// interleaved, so reordering them breaks every blob already written.
						if (reader.ReadInt32() <= 0)
						{
							this.ToneInputAlarmEnable.EditableState = reader.ReadBoolean();
							this.ToneInputFrequency.EditableState = reader.ReadDouble();
							this.ToneInputAmplitudeMinimum.EditableState = reader.ReadDouble();
							this.ToneInputAmplitudeMaximum.EditableState = reader.ReadDouble();
							this.ToneOutputEnable.EditableState = reader.ReadBoolean();
							this.ToneOutputAmplitude.EditableState = reader.ReadDouble();
							this.ToneOutputFrequency.EditableState = reader.ReadDouble();
							this.ToneOutputAlarmEnable.EditableState = reader.ReadBoolean();
							this.ToneOutputAmplitudeMinimum.EditableState = reader.ReadDouble();
							this.ToneOutputAmplitudeMaximum.EditableState = reader.ReadDouble();
							this.LoadImpedanceAlarmEnable.EditableState = reader.ReadBoolean();
							this.LoadImpedenceMinimum.EditableState = reader.ReadDouble();
							this.LoadImpedenceMaximum.EditableState = reader.ReadDouble();
							this.AveragingInputSpeed.EditableState = reader.ReadDouble();
							this.AveragingOutputSpeed.EditableState = reader.ReadDouble();
							this.AveragingImpedenceSpeed.EditableState = reader.ReadDouble();
						}
					}
				}
			}
			else
			{
				// Keyed path: these are unboxing casts, so each value must be boxed as exactly
				// bool or double; a boxed int under a double key throws InvalidCastException.
				this.ToneInputAlarmEnable.EditableState = (bool)status.Registry["ToneInputAlarmEnable"];
				this.ToneInputFrequency.EditableState = (double)status.Registry["ToneInputFrequency"];
				this.ToneInputAmplitudeMinimum.EditableState = (double)status.Registry["ToneInputAmplitudeMinimum"];
				this.ToneInputAmplitudeMaximum.EditableState = (double)status.Registry["ToneInputAmplitudeMaximum"];
				this.ToneOutputEnable.EditableState = (bool)status.Registry["ToneOutputEnable"];
				this.ToneOutputAmplitude.EditableState = (double)status.Registry["ToneOutputAmplitude"];
				this.ToneOutputFrequency.EditableState = (double)status.Registry["ToneOutputFrequency"];
				this.ToneOutputAlarmEnable.EditableState = (bool)status.Registry["ToneOutputAlarmEnable"];
				this.ToneOutputAmplitudeMinimum.EditableState = (double)status.Registry["ToneOutputAmplitudeMinimum"];
				this.ToneOutputAmplitudeMaximum.EditableState = (double)status.Registry["ToneOutputAmplitudeMaximum"];
				this.LoadImpedanceAlarmEnable.EditableState = (bool)status.Registry["LoadImpedanceAlarmEnable"];
				this.LoadImpedenceMinimum.EditableState = (double)status.Registry["LoadImpedenceMinimum"];
				this.LoadImpedenceMaximum.EditableState = (double)status.Registry["LoadImpedenceMaximum"];
				this.AveragingInputSpeed.EditableState = (double)status.Registry["AveragingInputSpeed"];
				this.AveragingOutputSpeed.EditableState = (double)status.Registry["AveragingOutputSpeed"];
				this.AveragingImpedenceSpeed.EditableState = (double)status.Registry["AveragingImpedenceSpeed"];
			}
		}

		/// <summary>
		/// Channel has to be set before InitializeComponents, which reaches the model through
		/// Channel.Module.Amplifier.
		/// </summary>
		internal void _Initialize(KDSPChannel parent)
		{
			if (parent == null) throw new ArgumentNullException("parent");

			this.Channel = parent;

			this.InitializeComponents();
		}

		/// <summary>
		/// Setters use this lookup and skip sending the command when it returns null.
		/// </summary>
		KDSPAmplifier GetAmplifier()
		{
			return this.ParentOrDefault<KDSPAmplifier>();
		}

		void InitializeComponents()
		{
			// The model must implement IComponentAwareEntityModel, or this cast throws
			// InvalidCastException and no component is created.
			var model = (DalroVio.Entities.IComponentAwareEntityModel)this.Channel.Module.Amplifier.Model;

			// Every setter lambda follows this pattern: it builds a full collection from the
			// current editable states, overwrites the one field being changed with the incoming
			// value, and sends the whole set. So every SetParameters command carries all sixteen
			// parameters plus AuxDelay.
			this.ToneInputAlarmEnable = new RemoteableComponent.WithCommand<bool>(
				this,
				model.GetStateDetails<BooleanStateDetails>(ToneInputAlarmEnableStateDescriptor.Instance),
				(value) =>
				{
					// The boolean components are built without the IsNotInitializing gate and name
					// arguments; they get their gate through
					// RequestSynchronizeOnEditableStateChanging at the end of this method.
					var parameters = this.GetIEC60849ParametersCollection(); parameters.IsToneInputAlarmEnabled = value;

					KDSPAmplifier amplifier = this.GetAmplifier();
					if (amplifier != null)
					{
						amplifier.InvokeCommand(
							new SetParameters(this.Channel._GetDSPIdentifier(), parameters),
							m_InvokeDelay, RESET_DEADLINE);
					}
				}
			);
			// The numeric components also pass IsNotInitializing and a name string equal to their
			// status registry key.
			this.ToneInputFrequency = new RemoteableComponent.WithCommand<double>(
				this,
				model.GetStateDetails<NumericalChangeableStateDetails>(ToneInputFrequencyStateDescriptor.Instance),
				(value) =>
				{
					var parameters = this.GetIEC60849ParametersCollection(); parameters.ToneInputFrequency = value;

					KDSPAmplifier amplifier = this.GetAmplifier();
					if (amplifier != null)
					{
						amplifier.InvokeCommand(
							new SetParameters(this.Channel._GetDSPIdentifier(), parameters),
							m_InvokeDelay, RESET_DEADLINE);
					}
				},
				this.IsNotInitializing,
				"ToneInputFrequency"
			);
			this.ToneInputAmplitudeMinimum = new RemoteableComponent.WithCommand<double>(
				this,
				model.GetStateDetails<NumericalChangeableStateDetails>(ToneInputAmplitudeMinimumStateDescriptor.Instance),
				(value) =>
				{
					var parameters = this.GetIEC60849ParametersCollection(); parameters.ToneInputAmplitudeMinimum = value;

					KDSPAmplifier amplifier = this.GetAmplifier();
					if (amplifier != null)
					{
						amplifier.InvokeCommand(
							new SetParameters(this.Channel._GetDSPIdentifier(), parameters),
							m_InvokeDelay, RESET_DEADLINE);
					}
				},
				this.IsNotInitializing,
				"ToneInputAmplitudeMinimum"
			);
			this.ToneInputAmplitudeMaximum = new RemoteableComponent.WithCommand<double>(
				this,
				model.GetStateDetails<NumericalChangeableStateDetails>(ToneInputAmplitudeMaximumStateDescriptor.Instance),
				(value) =>
				{
					var parameters = this.GetIEC60849ParametersCollection(); parameters.ToneInputAmplitudeMaximum = value;

					KDSPAmplifier amplifier = this.GetAmplifier();
					if (amplifier != null)
					{
						amplifier.InvokeCommand(
							new SetParameters(this.Channel._GetDSPIdentifier(), parameters),
							m_InvokeDelay, RESET_DEADLINE);
					}
				},
				this.IsNotInitializing,
				"ToneInputAmplitudeMaximum"
			);
			this.ToneOutputEnable = new RemoteableComponent.WithCommand<bool>(
				this,
				model.GetStateDetails<BooleanStateDetails>(ToneOutputEnableStateDescriptor.Instance),
				(value) =>
				{
					var parameters = this.GetIEC60849ParametersCollection(); parameters.IsToneOutputGeneratorEnabled = value;

					KDSPAmplifier amplifier = this.GetAmplifier();
					if (amplifier != null)
					{
						amplifier.InvokeCommand(
							new SetParameters(this.Channel._GetDSPIdentifier(), parameters),
							m_InvokeDelay, RESET_DEADLINE);
					}
				}
			);
			this.ToneOutputAmplitude = new RemoteableComponent.WithCommand<double>(
				this,
				model.GetStateDetails<NumericalChangeableStateDetails>(ToneOutputAmplitudeStateDescriptor.Instance),
				(value) =>
				{
					var parameters = this.GetIEC60849ParametersCollection(); parameters.ToneOutputAmplitude = value;

					KDSPAmplifier amplifier = this.GetAmplifier();
					if (amplifier != null)
					{
						amplifier.InvokeCommand(
							new SetParameters(this.Channel._GetDSPIdentifier(), parameters),
							m_InvokeDelay, RESET_DEADLINE);
					}
				},
				this.IsNotInitializing,
				"ToneOutputAmplitude"
			);
			this.ToneOutputFrequency = new RemoteableComponent.WithCommand<double>(
				this,
				model.GetStateDetails<NumericalChangeableStateDetails>(ToneOutputFrequencyStateDescriptor.Instance),
				(value) =>
				{
					var parameters = this.GetIEC60849ParametersCollection(); parameters.ToneOutputFrequency = value;

					KDSPAmplifier amplifier = this.GetAmplifier();
					if (amplifier != null)
					{
						amplifier.InvokeCommand(
							new SetParameters(this.Channel._GetDSPIdentifier(), parameters),
							m_InvokeDelay, RESET_DEADLINE);
					}
				},
				this.IsNotInitializing,
				"ToneOutputFrequency"
			);
			this.ToneOutputAlarmEnable = new RemoteableComponent.WithCommand<bool>(
				this,
				model.GetStateDetails<BooleanStateDetails>(ToneOutputAlarmEnableStateDescriptor.Instance),
				(value) =>
				{
					var parameters = this.GetIEC60849ParametersCollection(); parameters.IsToneOutputAlarmEnabled = value;

					KDSPAmplifier amplifier = this.GetAmplifier();
					if (amplifier != null)
					{
						amplifier.InvokeCommand(
							new SetParameters(this.Channel._GetDSPIdentifier(), parameters),
							m_InvokeDelay, RESET_DEADLINE);
					}
				}
			);
			this.ToneOutputAmplitudeMinimum = new RemoteableComponent.WithCommand<double>(
				this,
				model.GetStateDetails<NumericalChangeableStateDetails>(ToneOutputAmplitudeMinimumStateDescriptor.Instance),
				(value) =>
				{
					var parameters = this.GetIEC60849ParametersCollection(); parameters.ToneOutputAmplitudeMinimum = value;

					KDSPAmplifier amplifier = this.GetAmplifier();
					if (amplifier != null)
					{
						amplifier.InvokeCommand(
							new SetParameters(this.Channel._GetDSPIdentifier(), parameters),
							m_InvokeDelay, RESET_DEADLINE);
					}
				},
				this.IsNotInitializing,
				"ToneOutputAmplitudeMinimum"
			);
			this.ToneOutputAmplitudeMaximum = new RemoteableComponent.WithCommand<double>(
				this,
				model.GetStateDetails<NumericalChangeableStateDetails>(ToneOutputAmplitudeMaximumStateDescriptor.Instance),
				(value) =>
				{
					var parameters = this.GetIEC60849ParametersCollection(); parameters.ToneOutputAmplitudeMaximum = value;

					KDSPAmplifier amplifier = this.GetAmplifier();
					if (amplifier != null)
					{
						amplifier.InvokeCommand(
							new SetParameters(this.Channel._GetDSPIdentifier(), parameters),
							m_InvokeDelay, RESET_DEADLINE);
					}
				},
				this.IsNotInitializing,
				"ToneOutputAmplitudeMaximum"
			);
			this.LoadImpedanceAlarmEnable = new RemoteableComponent.WithCommand<bool>(
				this,
				model.GetStateDetails<BooleanStateDetails>(LoadImpedanceAlarmEnableStateDescriptor.Instance),
				(value) =>
				{
					var parameters = this.GetIEC60849ParametersCollection(); parameters.IsLoadAlarmEnabled = value;

					KDSPAmplifier amplifier = this.GetAmplifier();
					if (amplifier != null)
					{
						amplifier.InvokeCommand(
							new SetParameters(this.Channel._GetDSPIdentifier(), parameters),
							m_InvokeDelay, RESET_DEADLINE);
					}
				}
			);
			// The descriptor names (LoadMinimumImpedance…) differ from the property and collection
			// field names (LoadImpedenceMinimum).
			this.LoadImpedenceMinimum = new RemoteableComponent.WithCommand<double>(
				this,
				model.GetStateDetails<NumericalChangeableStateDetails>(LoadMinimumImpedanceStateDescriptor.Instance),
				(value) =>
				{
					var parameters = this.GetIEC60849ParametersCollection(); parameters.LoadImpedenceMinimum = value;

					KDSPAmplifier amplifier = this.GetAmplifier();
					if (amplifier != null)
					{
						amplifier.InvokeCommand(
							new SetParameters(this.Channel._GetDSPIdentifier(), parameters),
							m_InvokeDelay, RESET_DEADLINE);
					}
				},
				this.IsNotInitializing,
				"LoadImpedenceMinimum"
			);
			this.LoadImpedenceMaximum = new RemoteableComponent.WithCommand<double>(
				this,
				model.GetStateDetails<NumericalChangeableStateDetails>(LoadMaximumImpedanceStateDescriptor.Instance),
				(value) =>
				{
					var parameters = this.GetIEC60849ParametersCollection(); parameters.LoadImpedenceMaximum = value;

					KDSPAmplifier amplifier = this.GetAmplifier();
					if (amplifier != null)
					{
						amplifier.InvokeCommand(
							new SetParameters(this.Channel._GetDSPIdentifier(), parameters),
							m_InvokeDelay, RESET_DEADLINE);
					}
				},
				this.IsNotInitializing,
				"LoadImpedenceMaximum"
			);
			// The three averaging speeds follow the same pattern, each feeding its own field of
			// the collection.
			this.AveragingInputSpeed = new RemoteableComponent.WithCommand<double>(
				this,
				model.GetStateDetails<NumericalChangeableStateDetails>(AveragingInputStateDescriptor.Instance),
				(value) =>
				{
					var parameters = this.GetIEC60849ParametersCollection(); parameters.AveragingInputSpeed = value;

					KDSPAmplifier amplifier = this.GetAmplifier();
					if (amplifier != null)
					{
						amplifier.InvokeCommand(
							new SetParameters(this.Channel._GetDSPIdentifier(), parameters),
							m_InvokeDelay, RESET_DEADLINE);
					}
				},
				this.IsNotInitializing,
				"AveragingInputSpeed"
			);
			this.AveragingOutputSpeed = new RemoteableComponent.WithCommand<double>(
				this,
				model.GetStateDetails<NumericalChangeableStateDetails>(AveragingOutputStateDescriptor.Instance),
				(value) =>
				{
					var parameters = this.GetIEC60849ParametersCollection(); parameters.AveragingOutputSpeed = value;

					KDSPAmplifier amplifier = this.GetAmplifier();
					if (amplifier != null)
					{
						amplifier.InvokeCommand(
							new SetParameters(this.Channel._GetDSPIdentifier(), parameters),
							m_InvokeDelay, RESET_DEADLINE);
					}
				},
				this.IsNotInitializing,
				"AveragingOutputSpeed"
			);
			this.AveragingImpedenceSpeed = new RemoteableComponent.WithCommand<double>(
				this,
				model.GetStateDetails<NumericalChangeableStateDetails>(AveragingImpedenceStateDescriptor.Instance),
				(value) =>
				{
					var parameters = this.GetIEC60849ParametersCollection(); parameters.AveragingImpedenceSpeed = value;

					KDSPAmplifier amplifier = this.GetAmplifier();
					if (amplifier != null)
					{
						amplifier.InvokeCommand(
							new SetParameters(this.Channel._GetDSPIdentifier(), parameters),
							m_InvokeDelay, RESET_DEADLINE);
					}
				},
				this.IsNotInitializing,
				"AveragingImpedenceSpeed"
			);

			// The read-only components have no command; their values come only from
			// _UpdateReadingsOperationHandler and from the defaults applied in _LinkDown.
			this.ToneInVoltageAlarm = new RemoteComponent<bool>(this,
				model.GetStateDetails<BooleanStateDetails>(ToneInputVoltageAlarmStateDescriptor.Instance));
			this.ToneOutVoltageAlarm = new RemoteComponent<bool>(this,
				model.GetStateDetails<BooleanStateDetails>(ToneOutputVoltageAlarmStateDescriptor.Instance));
			this.ToneOutCurrentAlarm = new RemoteComponent<bool>(this,
				model.GetStateDetails<BooleanStateDetails>(ToneOutputCurrentAlarmStateDescriptor.Instance));
			this.LoadImpedanceAlarm = new RemoteComponent<bool>(this,
				model.GetStateDetails<BooleanStateDetails>(LoadImpedanceAlarmStateDescriptor.Instance));
			this.ToneInVoltage = new RemoteComponent<double>(this,
				model.GetStateDetails<NumericalStateDetails>(ToneInputVoltageStateDescriptor.Instance));
			this.ToneOutVoltage = new RemoteComponent<double>(this,
				model.GetStateDetails<NumericalStateDetails>(ToneOutputVoltageStateDescriptor.Instance));
			this.ToneOutCurrent = new RemoteComponent<double>(this,
				model.GetStateDetails<NumericalStateDetails>(ToneOutputCurrentStateDescriptor.Instance));
			this.LoadImpedance = new RemoteComponent<double>(this,
  				model.GetStateDetails<NumericalStateDetails>(DetectedLoadImpedanceStateDescriptor.Instance));

			//synchronize on value
			this.ToneInputAlarmEnable.RequestSynchronizeOnEditableStateChanging(this.IsNotInitializing);
			// Together with the line above, exactly the four boolean components get this call,
			// each gated by IsNotInitializing. These are the same four that were constructed
			// without a gate argument.
			this.ToneOutputEnable.RequestSynchronizeOnEditableStateChanging(this.IsNotInitializing);
			this.ToneOutputAlarmEnable.RequestSynchronizeOnEditableStateChanging(this.IsNotInitializing);
			this.LoadImpedanceAlarmEnable.RequestSynchronizeOnEditableStateChanging(this.IsNotInitializing);
		}

		/// <summary>
		/// Goes through Channel.Module.Amplifier directly rather than the parent lookup used by the
		/// setters, so it depends on that chain being non-null.
		/// </summary>
		bool IsNotInitializing()
		{
			return !this.Channel.Module.Amplifier.IsInitializing;
		}

		/// <summary>
		/// Invalidates the remote state of all twenty-four components, then resets only the eight
		/// read-only ones to their descriptor defaults. The editable parameters are left invalid
		/// until the device reports them again.
		/// </summary>
		internal void _LinkDown()
		{
			this.ToneInputAlarmEnable.InvalidateRemoteState();
			this.ToneInputFrequency.InvalidateRemoteState();
			this.ToneInputAmplitudeMinimum.InvalidateRemoteState();
			this.ToneInputAmplitudeMaximum.InvalidateRemoteState();
			this.ToneOutputEnable.InvalidateRemoteState();
			this.ToneOutputAmplitude.InvalidateRemoteState();
			this.ToneOutputFrequency.InvalidateRemoteState();
			this.ToneOutputAlarmEnable.InvalidateRemoteState();
			this.ToneOutputAmplitudeMinimum.InvalidateRemoteState();
			this.ToneOutputAmplitudeMaximum.InvalidateRemoteState();
			this.LoadImpedanceAlarmEnable.InvalidateRemoteState();
			this.LoadImpedenceMinimum.InvalidateRemoteState();
			this.LoadImpedenceMaximum.InvalidateRemoteState();
			this.AveragingInputSpeed.InvalidateRemoteState();
			this.AveragingOutputSpeed.InvalidateRemoteState();
			this.AveragingImpedenceSpeed.InvalidateRemoteState();
			this.ToneInVoltageAlarm.InvalidateRemoteState();
			this.ToneOutVoltageAlarm.InvalidateRemoteState();
			this.ToneOutCurrentAlarm.InvalidateRemoteState();
			this.LoadImpedanceAlarm.InvalidateRemoteState();
			this.ToneInVoltage.InvalidateRemoteState();
			this.ToneOutVoltage.InvalidateRemoteState();
			this.ToneOutCurrent.InvalidateRemoteState();
			this.LoadImpedance.InvalidateRemoteState();

			// This runs after the invalidation pass, so the readings end up holding defaults
			// rather than an invalid state.
			this.ToneInVoltageAlarm.UpdateRemoteState(this.ToneInVoltageAlarm.StateDetails.Default);
			this.ToneOutVoltageAlarm.UpdateRemoteState(this.ToneOutVoltageAlarm.StateDetails.Default);
			this.ToneOutCurrentAlarm.UpdateRemoteState(this.ToneOutCurrentAlarm.StateDetails.Default);
			this.LoadImpedanceAlarm.UpdateRemoteState(this.LoadImpedanceAlarm.StateDetails.Default);
			this.ToneInVoltage.UpdateRemoteState(this.ToneInVoltage.StateDetails.Default);
			this.ToneOutVoltage.UpdateRemoteState(this.ToneOutVoltage.StateDetails.Default);
			this.ToneOutCurrent.UpdateRemoteState(this.ToneOutCurrent.StateDetails.Default);
			this.LoadImpedance.UpdateRemoteState(this.LoadImpedance.StateDetails.Default);
		}

		/// <summary>
		/// Copies editable into remote for the sixteen editable parameters only. It is used when
		/// the device CRC equals the CRC of the locally built collection, meaning the device
		/// already holds these values.
		/// </summary>
		internal void _RealignRemoteStateFromEditableState()
		{
			//align REMOTE state from EDITABLE state
			this.ToneInputAlarmEnable.UpdateRemoteState(this.ToneInputAlarmEnable.EditableState);
			this.ToneInputFrequency.UpdateRemoteState(this.ToneInputFrequency.EditableState);
			this.ToneInputAmplitudeMinimum.UpdateRemoteState(this.ToneInputAmplitudeMinimum.EditableState);
			this.ToneInputAmplitudeMaximum.UpdateRemoteState(this.ToneInputAmplitudeMaximum.EditableState);
			this.ToneOutputEnable.UpdateRemoteState(this.ToneOutputEnable.EditableState);
			this.ToneOutputAmplitude.UpdateRemoteState(this.ToneOutputAmplitude.EditableState);
			this.ToneOutputFrequency.UpdateRemoteState(this.ToneOutputFrequency.EditableState);
			this.ToneOutputAlarmEnable.UpdateRemoteState(this.ToneOutputAlarmEnable.EditableState);
			this.ToneOutputAmplitudeMinimum.UpdateRemoteState(this.ToneOutputAmplitudeMinimum.EditableState);
			this.ToneOutputAmplitudeMaximum.UpdateRemoteState(this.ToneOutputAmplitudeMaximum.EditableState);
			this.LoadImpedanceAlarmEnable.UpdateRemoteState(this.LoadImpedanceAlarmEnable.EditableState);
			this.LoadImpedenceMinimum.UpdateRemoteState(this.LoadImpedenceMinimum.EditableState);
			this.LoadImpedenceMaximum.UpdateRemoteState(this.LoadImpedenceMaximum.EditableState);
			this.AveragingInputSpeed.UpdateRemoteState(this.AveragingInputSpeed.EditableState);
			this.AveragingOutputSpeed.UpdateRemoteState(this.AveragingOutputSpeed.EditableState);
			this.AveragingImpedenceSpeed.UpdateRemoteState(this.AveragingImpedenceSpeed.EditableState);
		}

		/// <summary>
		/// Applies the device's parameter set to the remote states. AuxDelay in the collection is
		/// not applied here, because the collection takes it from the channel's GlobalDelay.
		/// </summary>
		internal bool _UpdateGpoParametersOperationHandler(UpdateParameters operation)
		{
			this.ToneInputAlarmEnable.UpdateRemoteState(operation.Parameters.IsToneInputAlarmEnabled);
			this.ToneInputFrequency.UpdateRemoteState(operation.Parameters.ToneInputFrequency);
			this.ToneInputAmplitudeMinimum.UpdateRemoteState(operation.Parameters.ToneInputAmplitudeMinimum);
			this.ToneInputAmplitudeMaximum.UpdateRemoteState(operation.Parameters.ToneInputAmplitudeMaximum);
			this.ToneOutputEnable.UpdateRemoteState(operation.Parameters.IsToneOutputGeneratorEnabled);
			this.ToneOutputAmplitude.UpdateRemoteState(operation.Parameters.ToneOutputAmplitude);
			this.ToneOutputFrequency.UpdateRemoteState(operation.Parameters.ToneOutputFrequency);
			this.ToneOutputAlarmEnable.UpdateRemoteState(operation.Parameters.IsToneOutputAlarmEnabled);
			this.ToneOutputAmplitudeMinimum.UpdateRemoteState(operation.Parameters.ToneOutputAmplitudeMinimum);
			this.ToneOutputAmplitudeMaximum.UpdateRemoteState(operation.Parameters.ToneOutputAmplitudeMaximum);
			this.LoadImpedanceAlarmEnable.UpdateRemoteState(operation.Parameters.IsLoadAlarmEnabled);
			this.LoadImpedenceMinimum.UpdateRemoteState(operation.Parameters.LoadImpedenceMinimum);
			this.LoadImpedenceMaximum.UpdateRemoteState(operation.Parameters.LoadImpedenceMaximum);
			this.AveragingInputSpeed.UpdateRemoteState(operation.Parameters.AveragingInputSpeed);
			this.AveragingOutputSpeed.UpdateRemoteState(operation.Parameters.AveragingOutputSpeed);
			this.AveragingImpedenceSpeed.UpdateRemoteState(operation.Parameters.AveragingImpedenceSpeed);

			return true;
		}

		/// <summary>
		/// Finds this channel's status by module index, then by channel index; the cast throws if
		/// the status is not an AdvancedAudioDeviceStatus.
		/// </summary>
		internal bool _UpdateStatusOperationHandler(UpdateStatus operation)
		{
			var ms = ((AdvancedAudioDeviceStatus)operation.Status).Modules[this.Channel.Module.Index];
			var cs = ms.Channels[this.Channel.Index];

			// A DSP alarm on this channel triggers a GetReadings request with a 10 s delay. Those
			// readings then arrive through _UpdateReadingsOperationHandler.
			if (cs.IsInAlarmDSP)
			{
				this.Channel.Module.Amplifier.InvokeCommand(new GetReadings(), TimeSpan.FromSeconds(10.0), RESET_DEADLINE);
			}

			// Returns false on both paths.
			return false;
		}

		/// <summary>
		/// Copies the four alarm flags and four measurements into remote state. Only the input tone
		/// voltage is rescaled; the other readings are stored as received.
		/// </summary>
		internal bool _UpdateReadingsOperationHandler(UpdateReadings operation)
		{
			this.ToneInVoltageAlarm.UpdateRemoteState(operation.IsToneInVoltageAlarmOn);
			this.ToneOutVoltageAlarm.UpdateRemoteState(operation.IsToneOutVoltageAlarmOn);
			this.ToneOutCurrentAlarm.UpdateRemoteState(operation.IsToneOutCurrentAlarmOn);
			this.LoadImpedanceAlarm.UpdateRemoteState(operation.IsLoadImpedanceAlarmOn);

			// Scaling uses the channel's editable InputGain, not a device-reported gain, so a gain
			// change that has not been applied yet still affects the displayed voltage.
			this.ToneInVoltage.UpdateRemoteState(operation.ToneInVoltage * this.GetInToneVoltageScalingFactor());
			this.ToneOutVoltage.UpdateRemoteState(operation.ToneOutVoltage);
			this.ToneOutCurrent.UpdateRemoteState(operation.ToneOutCurrent);
			this.LoadImpedance.UpdateRemoteState(operation.LoadImpedance);

			return true;
		}

		/// <summary>
		/// Converts the gain offset from dB to a linear factor: 10^((32 − gain)/20). A gain of 32
		/// gives 1, a gain of 12 gives 10^(20/20) = 10, and a gain of 38 gives 10^(−6/20) ≈ 0.501.
		/// </summary>
		double GetInToneVoltageScalingFactor()
		{
			double inputGain = this.Channel.InputGain.EditableState;
			return (Math.Pow(10.0/* base */, (32.0 - inputGain) / 20.0/* exponent */));
		}

		/// <summary>
		/// Compares the device CRC with the stored one. If none is stored, it fetches parameters
		/// only while initializing. If the CRC differs, a match with the local editable CRC
		/// realigns without a fetch, and otherwise a permitted fetch is requested. Example: stored
		/// 100, device sends 200. If the local collection's CRC is 200, remote is realigned from
		/// editable; if it is 150, GetParameters is sent after 200 ms when allowed. The stored
		/// value becomes 200 either way. An equal CRC changes nothing.
		/// </summary>
		internal bool _UpdateParametersCRCOperationHandler(UpdateParametersCRC operation)
		{
			Nullable<ushort> crc = this.GetCRC();

			ushort newCrc = operation.CRC;
			KDSPAmplifier amplifier = this.ParentOrDefault<KDSPAmplifier>();

			//is this the 1st time we are receiving it?
			if (crc.HasValue == false)
			{
				//request it while initializing
				if (amplifier.IsInitializing)
				{
					// This first-time fetch is sent without a delay or deadline argument, unlike
					// the mismatch path below.
					amplifier.InvokeCommand(new GetParameters(this.Channel._GetDSPIdentifier()));
				}

				//store crc
				this.SetCRC(newCrc);
			}
			else if (crc.GetValueOrDefault() != newCrc)
			{
				//have editable-parameters changed after we set these up with DSP?
				crc = this.GetIEC60849ParametersCollection().GetCRC();
				// The local CRC covers AuxDelay as well, so a GlobalDelay change on the channel
				// also decides whether this branch matches.
				if (crc.GetValueOrDefault() == newCrc)
				{
					this.RealignRemoteStateFromEditableState();
				}
				else if ((amplifier != null) && this.CanInvokeSetCommand())
				{
					// The fetch is skipped when CanInvokeSetCommand is false, but the new CRC is
					// still stored, so the same CRC arriving again will not retry it.
					amplifier.InvokeCommand(new GetParameters(this.Channel._GetDSPIdentifier()), m_InvokeDelay, RESET_DEADLINE);
				}

				//store crc
				this.SetCRC(newCrc);
			}

			return true;
		}

		void RealignRemoteStateFromEditableState()
		{
			this._RealignRemoteStateFromEditableState();
		}

		Nullable<ushort> GetCRC()
		{
			return m_CRC.Value;
		}

		void SetCRC(Nullable<ushort> crc)
		{
			m_CRC.Value = crc;
		}

		/// <summary>
		/// True only when an amplifier is found, it is not initializing, and
		/// SynchronizeEditableFromRemote is explicitly false; a null setting counts as false.
		/// </summary>
		bool CanInvokeSetCommand()
		{
			var amplifier = this.ParentOrDefault<KDSPAmplifier>();
			if ((amplifier == null) || amplifier.IsInitializing)
			{
				return false;
			}
			else if (amplifier.SynchronizeEditableFromRemote.HasValue)
			{
				return (amplifier.SynchronizeEditableFromRemote.Value == false);
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Yields the sixteen editable components first, then the eight read-only ones. All are
		/// null before _Initialize runs.
		/// </summary>
		protected override IEnumerable<IComponent> GetComponents()
		{
			yield return this.ToneInputAlarmEnable;
			yield return this.ToneInputFrequency;
			yield return this.ToneInputAmplitudeMinimum;
			yield return this.ToneInputAmplitudeMaximum;
			yield return this.ToneOutputEnable;
			yield return this.ToneOutputAmplitude;
			yield return this.ToneOutputFrequency;
			yield return this.ToneOutputAlarmEnable;
			yield return this.ToneOutputAmplitudeMinimum;
			yield return this.ToneOutputAmplitudeMaximum;
			yield return this.LoadImpedanceAlarmEnable;
			yield return this.LoadImpedenceMinimum;
			yield return this.LoadImpedenceMaximum;
			yield return this.AveragingInputSpeed;
			yield return this.AveragingOutputSpeed;
			yield return this.AveragingImpedenceSpeed;

			yield return this.ToneInVoltageAlarm;
			yield return this.ToneOutVoltageAlarm;
			yield return this.ToneOutCurrentAlarm;
			yield return this.LoadImpedanceAlarm;
			yield return this.ToneInVoltage;
			yield return this.ToneOutVoltage;
			yield return this.ToneOutCurrent;
			yield return this.LoadImpedance;
		}

		/// <summary>
		/// Internal access to the same freshly built collection, so callers outside this class get
		/// the same values, including the CRC source.
		/// </summary>
		internal IEC60849ParametersCollection _GetIEC60849ParametersCollection()
		{
			return this.GetIEC60849ParametersCollection();
		}

		/// <summary>
		/// Each call builds a new collection from the current editable states, so later edits never
		/// change a collection already handed out. AuxDelay is the only field taken from the
		/// channel instead of this controller.
		/// </summary>
		IEC60849ParametersCollection GetIEC60849ParametersCollection()
		{
			return new IEC60849ParametersCollection()
			{
				IsToneInputAlarmEnabled = this.ToneInputAlarmEnable.EditableState,
				ToneInputFrequency = this.ToneInputFrequency.EditableState,
				ToneInputAmplitudeMinimum = this.ToneInputAmplitudeMinimum.EditableState,
				ToneInputAmplitudeMaximum = this.ToneInputAmplitudeMaximum.EditableState,
				IsToneOutputGeneratorEnabled = this.ToneOutputEnable.EditableState,
				ToneOutputAmplitude = this.ToneOutputAmplitude.EditableState,
				IsToneOutputAlarmEnabled = this.ToneOutputAlarmEnable.EditableState,
				ToneOutputFrequency = this.ToneOutputFrequency.EditableState,
				ToneOutputAmplitudeMinimum = this.ToneOutputAmplitudeMinimum.EditableState,
				ToneOutputAmplitudeMaximum = this.ToneOutputAmplitudeMaximum.EditableState,
				IsLoadAlarmEnabled = this.LoadImpedanceAlarmEnable.EditableState,
				LoadImpedenceMinimum = this.LoadImpedenceMinimum.EditableState,
				LoadImpedenceMaximum = this.LoadImpedenceMaximum.EditableState,
				AuxDelay = this.Channel.GlobalDelay.EditableState,
				AveragingInputSpeed = this.AveragingInputSpeed.EditableState,
				AveragingOutputSpeed = this.AveragingOutputSpeed.EditableState,
				AveragingImpedenceSpeed = this.AveragingImpedenceSpeed.EditableState
			};
		}

		/// <summary>
		/// The channel passed to _Initialize is the parent container; it is null before that call.
		/// </summary>
		protected override IComponentContainer GetParent()
		{
			return this.Channel;
		}

		/// <summary>
		/// Constant name of this container under its channel.
		/// </summary>
		protected override string GetContainerName()
		{
			return "Gpo";
		}

		protected override string GetContainerDescription()
		{
			return "The general purpose outputs controller";
		}
	}
}
