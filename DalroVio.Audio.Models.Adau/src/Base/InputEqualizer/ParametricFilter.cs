/*
 * Models one parametric filter of a module's input equalizer channel, with enable, frequency,
 * gain, Q, slope and type each held as a remoteable component. Each component's command packs the
 * new value with the current values of the other five into a UI command and a DSP command, and
 * sends both through the module. Frequency, gain, Q, slope and type changes feed coefficient
 * invalidation, and a type change also swaps the state details that bound Q. State is saved to a
 * status registry and restored either from that registry or from a versioned byte buffer. The six
 * components exist only after InitializeComponents has run, so most members need that call first.
 */
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Common.Adau.Commands.DSP;
using DalroVio.Audio.Common.Adau.Commands.UI;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Adau.Base.Components.Descriptors;
using DalroVio.Audio.Models.Components;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.Extensions;
using DalroVio.FastSerialization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Models.Adau.Base.InputEqualizer
{
	/// <summary>
	/// IPauseable is satisfied by forwarding pause state to the six components.
	/// </summary>
	public sealed class ParametricFilter : AdauBasedInputEqualizerFilter, IParametricFilter, IPauseable
	{
		/// <summary>
		/// Holds false until InitializeComponents sets it to true.
		/// </summary>
		private bool m_IsAvailable;

		/// <summary>
		/// Commands send this as (byte)Id, so only its low 8 bits reach the device.
		/// </summary>
		public int Id { get; set; }

		public RemoteableComponent.WithCommand<bool> Enable { get; private set; }

		public RemoteableComponent.WithCommand<double> Frequency { get; private set; }

		public RemoteableComponent.WithCommand<double> Gain { get; private set; }

		public RemoteableComponent.WithCommand<double> Q { get; private set; }

		public RemoteableComponent.WithCommand<double> Slope { get; private set; }

		public RemoteableComponent.WithCommand<ParametricFilterType> Type { get; private set; }

		/// <summary>
		/// Turning availability off forces Enable off in both the editable and the remote state.
		/// This means Enable must already exist, except when the value is set to true.
		/// </summary>
		public bool IsAvailable
		{
			get
			{
				return m_IsAvailable;
			}
			set
			{
				if (value != m_IsAvailable)
				{
					var oldValue = m_IsAvailable;

					m_IsAvailable = value;

					if (!m_IsAvailable)
					{
						Enable.EditableState = false;
						Enable.UpdateRemoteState(false);
					}

					// Raised only on a real change, carrying both the old and the new value.
					OnPropertyChanged(nameof(IsAvailable), oldValue, m_IsAvailable);
				}
			}
		}

		/// <summary>
		/// Found through the layer's equalizer when the filter sits on a layer, otherwise through
		/// the nearest parent of that module type.
		/// </summary>
		public AdauBasedModule Module => Layer != null ? ((AdauBasedInputEqualizer)Layer.Equalizer).Module : this.ParentOrDefault<AdauBasedModule>();

		/// <summary>
		/// Commands send Index + 1 as the channel identifier, so equalizer index 0 becomes channel
		/// 1.
		/// </summary>
		public int Index => Layer != null ? ((AdauBasedInputEqualizer)Layer.Equalizer).Index : this.ParentOrDefault<AdauBasedInputEqualizer>().Index;

		internal ParametricFilter(int id)
		{
			Id = id;
		}

		/// <summary>
		/// C# flags base-member access inside an iterator block as unverifiable, so the iterator
		/// below reaches the base list through this helper.
		/// </summary>
		private IEnumerable<DalroVio.Entities.Components.IComponent> GetBaseComponents() => base.GetComponents();

		/// <summary>
		/// Base components come first, then the six parameters in a fixed order. Before
		/// InitializeComponents, the six entries are null.
		/// </summary>
		protected override IEnumerable<DalroVio.Entities.Components.IComponent> GetComponents()
		{
			foreach (var component in GetBaseComponents())
			{
				yield return component;
			}

			yield return Enable;
			yield return Frequency;
			yield return Gain;
			yield return Q;
			yield return Slope;
			yield return Type;
		}

		public override bool IsEnabled
		{
			// Reports true while Enable has not been created yet. Until then, the setter does
			// nothing.
			get => Enable?.EditableState ?? true;
			set
			{
				if (Enable != null)
				{
					Enable.EditableState = value;
				}
			}
		}

		/// <summary>
		/// IsAvailable is set to true first. That is safe while Enable is still null, because only
		/// the false branch touches Enable. Layer must be set, since its equalizer supplies every
		/// state-details range.
		/// </summary>
		protected override void InitializeComponents()
		{
			IsAvailable = true;

			base.InitializeComponents();

			var equalizer = (AdauBasedEqualizer)Layer.Equalizer;

			// Unlike the other five commands, Enable always includes the DSP command, so switching
			// on and switching off both reach the DSP.
			Enable = new RemoteableComponent.WithCommand<bool>
			(
				this,
				equalizer.GetStateDetails<BooleanStateDetails>(ParametricEnableStateDescriptor.Instance),
				value =>
				{
					// The argument order is enable, type, frequency, Q, slope, gain, then the UI
					// area offset for this block, equalizer index and filter Id.
					Module.InvokeUiDspSetCommands
					(
						new SetInputEqFilterUiParameters
						(
							(uint)Module.Index,
							(byte)Id,
							(ChannelIdentifier)(byte)(Index + 1),
							value,
							Type.EditableState,
							Frequency.EditableState,
							Q.EditableState,
							Slope.EditableState,
							Gain.EditableState,
							Module.UiParameters.GetUiAreaOffset(ProcessingBlocks.InputEqualizer, Index, Id, false)
						),
						new SetInputEqFilterDspParameters
						(
							(uint)Module.Index,
							(byte)Id,
							(ChannelIdentifier)(byte)(Index + 1),
							value,
							Type.EditableState,
							Frequency.EditableState,
							Q.EditableState,
							Slope.EditableState,
							Gain.EditableState,
							Module.DefinitionTableInfo
						)
					);
				}
			);

			// While the filter is disabled, the DSP part is null, so a new frequency reaches only
			// the UI area. Enable's command later sends it with all the other current values when
			// the filter is switched on.
			Frequency = new RemoteableComponent.WithCommand<double>
			(
				this,
				equalizer.GetStateDetails<NumericalChangeableStateDetails>(ParametricFrequencyStateDescriptor.Instance),
				value =>
				{
					Module.InvokeUiDspSetCommands
					(
						new SetInputEqFilterUiParameters
						(
							(uint)Module.Index,
							(byte)Id,
							(ChannelIdentifier)(byte)(Index + 1),
							Enable.EditableState,
							Type.EditableState,
							value,
							Q.EditableState,
							Slope.EditableState,
							Gain.EditableState,
							Module.UiParameters.GetUiAreaOffset(ProcessingBlocks.InputEqualizer, Index, Id, false)
						),
						Enable.EditableState ? new SetInputEqFilterDspParameters
						(
							(uint)Module.Index,
							(byte)Id,
							(ChannelIdentifier)(byte)(Index + 1),
							Enable.EditableState,
							Type.EditableState,
							value,
							Q.EditableState,
							Slope.EditableState,
							Gain.EditableState,
							Module.DefinitionTableInfo
						) : null
					);
				}
			);

			// This follows the same pattern as Frequency, with the new gain in the last parameter
			// position.
			Gain = new RemoteableComponent.WithCommand<double>
			(
				this,
				equalizer.GetStateDetails<NumericalChangeableStateDetails>(ParametricGainStateDescriptor.Instance),
				value =>
				{
					Module.InvokeUiDspSetCommands
					(
						new SetInputEqFilterUiParameters
						(
							(uint)Module.Index,
							(byte)Id,
							(ChannelIdentifier)(byte)(Index + 1),
							Enable.EditableState,
							Type.EditableState,
							Frequency.EditableState,
							Q.EditableState,
							Slope.EditableState,
							value,
							Module.UiParameters.GetUiAreaOffset(ProcessingBlocks.InputEqualizer, Index, Id, false)
						),
						Enable.EditableState ? new SetInputEqFilterDspParameters
						(
							(uint)Module.Index,
							(byte)Id,
							(ChannelIdentifier)(byte)(Index + 1),
							Enable.EditableState,
							Type.EditableState,
							Frequency.EditableState,
							Q.EditableState,
							Slope.EditableState,
							value,
							Module.DefinitionTableInfo
						) : null
					);
				}
			);

			// This follows the same pattern as Frequency, with the new Q value.
			Q = new RemoteableComponent.WithCommand<double>
			(
				this,
				equalizer.GetStateDetails<NumericalChangeableStateDetails>(ParametricQStateDescriptor.Instance),
				value =>
				{
					Module.InvokeUiDspSetCommands
					(
						new SetInputEqFilterUiParameters
						(
							(uint)Module.Index,
							(byte)Id,
							(ChannelIdentifier)(byte)(Index + 1),
							Enable.EditableState,
							Type.EditableState,
							Frequency.EditableState,
							value,
							Slope.EditableState,
							Gain.EditableState,
							Module.UiParameters.GetUiAreaOffset(ProcessingBlocks.InputEqualizer, Index, Id, false)
						),
						Enable.EditableState ? new SetInputEqFilterDspParameters
						(
							(uint)Module.Index,
							(byte)Id,
							(ChannelIdentifier)(byte)(Index + 1),
							Enable.EditableState,
							Type.EditableState,
							Frequency.EditableState,
							value,
							Slope.EditableState,
							Gain.EditableState,
							Module.DefinitionTableInfo
						) : null
					);
				}
			);

			// This follows the same pattern as Frequency, with the new slope value.
			Slope = new RemoteableComponent.WithCommand<double>
			(
				this,
				equalizer.GetStateDetails<NumericalChangeableStateDetails>(ParametricSlopeStateDescriptor.Instance),
				value =>
				{
					Module.InvokeUiDspSetCommands
					(
						new SetInputEqFilterUiParameters
						(
							(uint)Module.Index,
							(byte)Id,
							(ChannelIdentifier)(byte)(Index + 1),
							Enable.EditableState,
							Type.EditableState,
							Frequency.EditableState,
							Q.EditableState,
							value,
							Gain.EditableState,
							Module.UiParameters.GetUiAreaOffset(ProcessingBlocks.InputEqualizer, Index, Id, false)
						),
						Enable.EditableState ? new SetInputEqFilterDspParameters
						(
							(uint)Module.Index,
							(byte)Id,
							(ChannelIdentifier)(byte)(Index + 1),
							Enable.EditableState,
							Type.EditableState,
							Frequency.EditableState,
							Q.EditableState,
							value,
							Gain.EditableState,
							Module.DefinitionTableInfo
						) : null
					);
				}
			);

			// This follows the same pattern as Frequency, with the new filter type.
			Type = new RemoteableComponent.WithCommand<ParametricFilterType>
			(
				this,
				equalizer.GetStateDetails<EnumerableStateDetails<ParametricFilterType>>(ParametricTypeStateDescriptor.Instance),
				value =>
				{
					Module.InvokeUiDspSetCommands
					(
						new SetInputEqFilterUiParameters
						(
							(uint)Module.Index,
							(byte)Id,
							(ChannelIdentifier)(byte)(Index + 1),
							Enable.EditableState,
							value,
							Frequency.EditableState,
							Q.EditableState,
							Slope.EditableState,
							Gain.EditableState,
							Module.UiParameters.GetUiAreaOffset(ProcessingBlocks.InputEqualizer, Index, Id, false)
						),
						Enable.EditableState ? new SetInputEqFilterDspParameters
						(
							(uint)Module.Index,
							(byte)Id,
							(ChannelIdentifier)(byte)(Index + 1),
							Enable.EditableState,
							value,
							Frequency.EditableState,
							Q.EditableState,
							Slope.EditableState,
							Gain.EditableState,
							Module.DefinitionTableInfo
						) : null
					);
				}
			);

			((EditableFilterFrequencyResponseGenerator)FrequencyResponseGenerator).UseFlatSamples = !Enable.EditableState;
			// A disabled filter's response is generated from flat samples. The line above sets the
			// starting case, and this handler keeps the generator matched on every later Enable
			// change and announces IsEnabled.
			Enable.ExecuteOnEditableStateChanged((s, e) =>
			{
				var args = (DalroVio.ComponentModel.PropertyChangedEventArgs<bool>)e;

				((EditableFilterFrequencyResponseGenerator)FrequencyResponseGenerator).UseFlatSamples = !args.NewValue;
				OnPropertyChanged(nameof(IsEnabled));
			});

			// The four numeric parameters share one handler for property changes.
			Frequency.PropertyChanged += InvalidateOnParameterChanged;
			Gain.PropertyChanged += InvalidateOnParameterChanged;
			Q.PropertyChanged += InvalidateOnParameterChanged;
			Slope.PropertyChanged += InvalidateOnParameterChanged;

			// A type change invalidates the coefficients. LowPassBk and HighPassBk take Q limits
			// from a separate descriptor, and every other type uses the normal Q range.
			Type.ExecuteOnEditableStateChanged((s, e) =>
			{
				InvalidateCoefficients();

				if (Type.EditableState == ParametricFilterType.LowPassBk || Type.EditableState == ParametricFilterType.HighPassBk)
				{
					Q.UpdateStateDetails(equalizer.GetStateDetails<NumericalChangeableStateDetails>(Models.Adau.Base.Components.Descriptors.ParametricQLowHighStateDescriptor.Instance));
				}
				else
				{
					Q.UpdateStateDetails(equalizer.GetStateDetails<NumericalChangeableStateDetails>(ParametricQStateDescriptor.Instance));
				}
			});

			// Synchronization is requested on state changes only while the device is not
			// initializing. The predicate is evaluated on each change, not once here.
			Enable.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
			Frequency.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
			Gain.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
			Q.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
			Slope.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
			Type.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
		}

		/// <summary>
		/// This always goes through Layer, so it needs a filter attached to a layer.
		/// </summary>
		private bool IsNotInitializing() => !((AdauBasedInputEqualizer)Layer.Equalizer).Module.Device.IsInitializing;

		/// <summary>
		/// Copies every editable value into its remote state, marking the device as matching the
		/// local values.
		/// </summary>
		protected override void OnRealignRemoteStateFromEditableState()
		{
			Enable.UpdateRemoteState(Enable.EditableState);
			Frequency.UpdateRemoteState(Frequency.EditableState);
			Gain.UpdateRemoteState(Gain.EditableState);
			Q.UpdateRemoteState(Q.EditableState);
			Slope.UpdateRemoteState(Slope.EditableState);
			Type.UpdateRemoteState(Type.EditableState);
		}

		/// <summary>
		/// When the link drops, all six remote states are invalidated, since the device's values
		/// can no longer be known.
		/// </summary>
		protected override void OnLinkDown()
		{
			Enable.InvalidateRemoteState();
			Frequency.InvalidateRemoteState();
			Gain.InvalidateRemoteState();
			Q.InvalidateRemoteState();
			Slope.InvalidateRemoteState();
			Type.InvalidateRemoteState();
		}

		/// <summary>
		/// Enable is not an input here, because a disabled filter is handled by the flat-sample
		/// setting instead.
		/// </summary>
		protected override IFilterCoefficients ComputeCoefficients()
		{
			return Common.Equalizers.Filters.Helpers.Parametric.GetCoefficients(FiltersDefinition.Input, Type.EditableState, Frequency.EditableState, Gain.EditableState, Q.EditableState, Slope.EditableState);
		}

		/// <summary>
		/// The key is built from the same inputs as ComputeCoefficients, so filters with equal
		/// type, frequency, gain, Q and slope share a key whatever their Id or Enable.
		/// </summary>
		public override CacheKey GetCacheKey()
		{
			return new CacheKey(FiltersDefinition.Input, Type.EditableState, Frequency.EditableState, Gain.EditableState, Q.EditableState, Slope.EditableState);
		}

		/// <summary>
		/// For example, Id 3 gives "Parametric filter 3".
		/// </summary>
		protected override string GetContainerName()
		{
			return "Parametric filter " + Id;
		}

		protected override string GetContainerDescription()
		{
			// Uses the type's description in lower case, so it changes whenever Type changes.
			return "The " + Type.EditableState.GetDescription().ToLower() + " parametric filter";
		}

		/// <summary>
		/// Type is stored as a short, and SetStatus unboxes it with a matching (short) cast.
		/// </summary>
		public override BaseStatus GetStatus(StatusOperation operation)
		{
			var baseStatus = base.GetStatus(operation);

			baseStatus.Registry[nameof(IsAvailable)] = IsAvailable;
			baseStatus.Registry[nameof(Id)] = Id;
			// Changing the boxed type here breaks the direct unboxing in SetStatus.
			baseStatus.Registry[nameof(Type)] = (short)Type.EditableState;
			baseStatus.Registry[nameof(Frequency)] = Frequency.EditableState;
			baseStatus.Registry[nameof(Gain)] = Gain.EditableState;
			baseStatus.Registry[nameof(Q)] = Q.EditableState;
			baseStatus.Registry[nameof(Slope)] = Slope.EditableState;
			baseStatus.Registry[nameof(Enable)] = Enable.EditableState;

			return baseStatus;
		}

		/// <summary>
		/// IsAvailable is restored only when a bool is present. A "buf" entry takes priority over
		/// the individual keys. If "buf" exists but is not a byte array, no parameter is restored.
		/// </summary>
		public override void SetStatus(BaseStatus status, StatusOperation operation)
		{
			base.SetStatus(status, operation);

			if (status.Registry.TryGetValue(nameof(IsAvailable), out var isAvailable) && isAvailable is bool)
			{
				IsAvailable = (bool)isAvailable;
			}

			if (status.Registry.TryGetValue("buf", out var value))
			{
				var buf = value as byte[];

				if (buf != null)
				{
					using (SerializationReader reader = new SerializationReader(buf))
					{
						/// Read the version.
						byte version = reader.ReadByte();

						int id = -1;
						bool enable;
						double frequency, gain, q, slope;
						ParametricFilterType type;

						// Version 3 writes id, type, frequency, gain, Q, slope, enable. Version 2
						// is the same without id. Version 1 puts enable first and type last. Any
						// other version byte stores type as its name string, which Enum.Parse
						// throws on if the name is unknown.
						switch (version)
						{
							case 3:
							{
								id = reader.ReadInt32();
								type = (ParametricFilterType)reader.ReadInt16();
								frequency = reader.ReadDouble();
								gain = reader.ReadDouble();
								q = reader.ReadDouble();
								slope = reader.ReadDouble();
								enable = reader.ReadBoolean();
							}
							break;
							case 2:
							{
								type = (ParametricFilterType)reader.ReadInt16();
								frequency = reader.ReadDouble();
								gain = reader.ReadDouble();
								q = reader.ReadDouble();
								slope = reader.ReadDouble();
								enable = reader.ReadBoolean();
							}
							break;
							case 1:
							{
								enable = reader.ReadBoolean();
								frequency = reader.ReadDouble();
								gain = reader.ReadDouble();
								q = reader.ReadDouble();
								slope = reader.ReadDouble();
								type = (ParametricFilterType)reader.ReadInt16();
							}
							break;
							default:
							{
								enable = reader.ReadBoolean();
								frequency = reader.ReadDouble();
								gain = reader.ReadDouble();
								q = reader.ReadDouble();
								slope = reader.ReadDouble();
								type = (ParametricFilterType)Enum.Parse(typeof(ParametricFilterType), reader.ReadString());
							}
							break;
						}

						// Buffers other than version 3 leave id at -1, so the current Id is kept.
						SetFilterState(id, type, frequency, gain, q, slope, enable);
					}
				}
			}
			else
			{
				// Each entry is unboxed directly, so a missing key or a different boxed type
				// throws. Id must be an int, Type a short, and the rest bools and doubles.
				int id = (int)status.Registry[nameof(Id)];
				bool enable = (bool)status.Registry[nameof(Enable)];
				double frequency = (double)status.Registry[nameof(Frequency)];
				double gain = (double)status.Registry[nameof(Gain)];
				double q = (double)status.Registry[nameof(Q)];
				double slope = (double)status.Registry[nameof(Slope)];
				ParametricFilterType type = (ParametricFilterType)(short)status.Registry[nameof(Type)];

				SetFilterState(id, type, frequency, gain, q, slope, enable);
			}
		}

		private void SetFilterState(int id, ParametricFilterType type, double frequency, double gain, double q, double slope, bool enable)
		{
			/// Setting only if >= 0, for compatibility with old configurations.
			if (id >= 0)
			{
				Id = id;
			}

			// Type is assigned before Q, so Q's value is written after any range swap the type
			// handler makes. Enable is assigned last.
			Type.EditableState = type;
			Frequency.EditableState = frequency;
			Gain.EditableState = gain;
			Q.EditableState = q;
			Slope.EditableState = slope;
			Enable.EditableState = enable;

			// After all six values are written, the numeric components are checked again against
			// their current state details.
			ReEvaluateEditableStates();
		}

		/// <summary>
		/// Enable and Type are not re-evaluated; only the four numeric parameters are.
		/// </summary>
		private void ReEvaluateEditableStates()
		{
			Frequency.ReEvaluateEditableState();
			Gain.ReEvaluateEditableState();
			Q.ReEvaluateEditableState();
			Slope.ReEvaluateEditableState();
		}

		/// <summary>
		/// Yields a single DSP command with all current values, sent whatever Enable is set to. No
		/// UI command is produced.
		/// </summary>
		public IEnumerable<DalroVio.Entities.Command> _GetRealignSubCommands()
		{
			yield return new SetInputEqFilterDspParameters
				(
					(uint)Module.Index,
					(byte)Id,
					(ChannelIdentifier)(byte)(Index + 1),
					Enable.EditableState,
					Type.EditableState,
					Frequency.EditableState,
					Q.EditableState,
					Slope.EditableState,
					Gain.EditableState,
					Module.DefinitionTableInfo
				);
		}

		/// <summary>
		/// Reads true if any one component is paused. Setting it applies the same value to all six.
		/// </summary>
		public bool IsPaused
		{
			get
			{
				bool result = false;

				result |= ((IPauseable)Type).IsPaused;
				result |= ((IPauseable)Frequency).IsPaused;
				result |= ((IPauseable)Gain).IsPaused;
				result |= ((IPauseable)Q).IsPaused;
				result |= ((IPauseable)Slope).IsPaused;
				result |= ((IPauseable)Enable).IsPaused;

				return result;
			}
			set
			{
				((IPauseable)Type).IsPaused = value;
				((IPauseable)Frequency).IsPaused = value;
				((IPauseable)Gain).IsPaused = value;
				((IPauseable)Q).IsPaused = value;
				((IPauseable)Slope).IsPaused = value;
				((IPauseable)Enable).IsPaused = value;
			}
		}

		/// <summary>
		/// Null checks allow Reset before InitializeComponents. Type is reset last; its handler may
		/// change Q's range after Q took its default, so Q is re-evaluated in the new range.
		/// </summary>
		public override void Reset()
		{
			// Each default comes from the component's current state details, so Q starts from the
			// default of whichever range the current type selected.
			if (Frequency != null && Frequency.StateDetails != null)
			{
				Frequency.EditableState = Frequency.StateDetails.Default;
			}

			if (Q != null && Q.StateDetails != null)
			{
				Q.EditableState = Q.StateDetails.Default;
			}

			if (Slope != null && Slope.StateDetails != null)
			{
				Slope.EditableState = Slope.StateDetails.Default;
			}

			if (Gain != null && Gain.StateDetails != null)
			{
				Gain.EditableState = Gain.StateDetails.Default;
			}

			if (Enable != null && Enable.StateDetails != null)
			{
				Enable.EditableState = Enable.StateDetails.Default;
			}

			if (Type != null && Type.StateDetails != null)
			{
				Type.EditableState = Type.StateDetails.Default;
				Q?.ReEvaluateEditableState();
			}
		}

		#region IEqualizerFilter

		/// <summary>
		/// These explicit interface members expose the concrete components as editable components.
		/// Gain, Q and Type come through IParametricFilter; Enable, Frequency and Slope come
		/// through IEqualizerFilter.
		/// </summary>
		IEditableComponent<double> IParametricFilter.Gain => Gain;

		IEditableComponent<double> IParametricFilter.Q => Q;

		IEditableComponent<ParametricFilterType> IParametricFilter.Type => Type;

		IEditableComponent<bool> IEqualizerFilter.Enable => Enable;

		IEditableComponent<double> IEqualizerFilter.Frequency => Frequency;

		IEditableComponent<double> IEqualizerFilter.Slope => Slope;

		#endregion
	}
}
