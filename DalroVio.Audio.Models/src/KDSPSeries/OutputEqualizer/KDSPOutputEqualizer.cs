/*
 * Exposes one channel's equalizer controls for a KDSP amplifier: gain, delay, phase reverse and a
 * filters definition, plus a single layer of filters. Each control sends its own command through
 * the amplifier's InvokeCommandAndUpdateKDSPCounter. The lockable controls also have a locking
 * callback that edits the channel's locking collection and sends it back whole as
 * SetChannelLocking. Device reports, link loss, realignment, preset export and import all write to
 * these components first and then pass the same call on to the layer. The class also keeps a local
 * library of custom FIR wrappers, which is saved to and restored from the status registry as a
 * versioned byte array.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DalroVio.Audio.Common.Commands.KDSP.Channel;
using DalroVio.Audio.Common.Commands.PresetLocking.KDSP;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Common.Operations.KDSP;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.KDSPSeries.Equalizers;
using DalroVio.ComponentModel;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.FastSerialization;

namespace DalroVio.Audio.Models.KDSPSeries.OutputEqualizer
{
      public sealed class KDSPOutputEqualizer : Equalizer
      {
            /// <summary>
            /// Library of custom FIR wrappers, filled by AddCustomFIRWrapperToLibrary and by
            /// SetStatus. Entries are unique under CustomFIRWrapper equality. No code here sends
            /// this list to the device; it only round-trips through GetStatus and SetStatus.
            /// </summary>
            private readonly List<CustomFIRWrapper> m_CustomFIRWrappers;
            /// <summary>
            /// Kept as the concrete WithCommand type so this class can call InvalidateRemoteState
            /// and UpdateRemoteState on it, while the public property exposes the base type.
            /// </summary>
            private RemoteableComponent.WithCommand<FiltersDefinition> m_FiltersDefinition;

            #region Properties

            /// <summary>
            /// Every command callback and GetStateDetails go through this cast, so the equalizer
            /// only works once its Parent is a KDSPChannel; Initialize rejects any other parent.
            /// </summary>
            public new KDSPChannel Channel
            {
                  get
                  {
                        return (KDSPChannel)this.Parent;
                  }
            }

            [Obsolete("FiltersDefinition is not used anymore")]
            public RemoteableComponent<FiltersDefinition> FiltersDefinition
            {
                  get
                  {
                        return this.m_FiltersDefinition;
                  }
            }

            public LockableRemoteableComponent.WithCommand<bool> PhaseReverse
            {
                  get;
                  private set;
            }
              
            /// <summary>
            /// Starts true and is changed only by SetIsReadable. It becomes false once every filter
            /// in the layer has Locked editable locking, and true again when any filter leaves
            /// Locked.
            /// </summary>
            public bool IsReadable { get; private set; }

            /// <summary>
            /// InitializeChildren adds exactly one KDSPOutputEqualizerLayer, so First() returns it.
            /// Before that, First() throws on the empty Layers collection.
            /// </summary>
            public new KDSPOutputEqualizerLayer Layer
            {
                  get
                  {
                        return (KDSPOutputEqualizerLayer)Layers.First();
                  }
            }

            #endregion

            #region Methods

            internal KDSPOutputEqualizer()
            {
                  this.IsReadable = true;
                  this.m_CustomFIRWrappers = new List<CustomFIRWrapper>();
            }

            protected override String GetEqualizerName()
            {
                  return "Output Eq";
            }

            protected override String GetContainerName()
            {
                  // The base container name gets the "Output" prefix, keeping this equalizer's
                  // container apart from other equalizers that use the same base naming.
                  return "Output" + base.GetContainerName();
            }

            protected override void Initialize()
            {
                  base.Initialize();

                  // The check runs after base.Initialize, so a wrong parent fails here with a
                  // clear message rather than later as an InvalidCastException in Channel.
                  if (!(this.Parent is KDSPChannel))
                  {
                        throw new InvalidOperationException("The KDSPOutputEqualizer must be contained inside a KDSPChannel");
                  }
            }

            protected override void InitializeComponents()
            {
                  base.InitializeComponents();

                  // State details come from the amplifier model through the GetStateDetails
                  // override below. Setting a value sends SetFiltersDefinition addressed by the
                  // channel's DSP identifier.
                  this.m_FiltersDefinition = new RemoteableComponent.WithCommand<FiltersDefinition>(this, this.GetStateDetails<EnumerableStateDetails<FiltersDefinition>>(FiltersDefinitionStateDescriptor.Instance), value =>
                  {
                        ((KDSPAmplifier)this.Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new SetFiltersDefinition(this.Channel._GetDSPIdentifier(), value));
                  });

                  // The first callback sends the new phase reverse value. The second runs when its
                  // locking changes: it takes the current channel locking collection, replaces
                  // only IsPhaseReversed, and sends the whole collection, so the other locking
                  // fields keep the values that collection already held.
                  this.PhaseReverse = new LockableRemoteableComponent.WithCommand<bool>(this.Channel.ChannelLockCode, this, this.GetStateDetails<BooleanStateDetails>(PhaseReverseStateDescriptor.Instance), value =>
                  {
                        ((KDSPAmplifier)this.Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new SetPhaseReverse(this.Channel._GetDSPIdentifier(), value));

                  }, value =>
                  {
                        ChannelLockingParametersCollection collection = this.Channel._GetChannelLockingParameters();
                        collection.IsPhaseReversed = value;

                        ((KDSPAmplifier)this.Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new SetChannelLocking(this.Channel._GetDSPIdentifier(), collection));
                  });

                  // Each of these synchronize predicates returns false while the amplifier reports
                  // IsInitializing.
                  this.m_FiltersDefinition.RequestSynchronizeOnEditableStateChanging(() => { return !((KDSPAmplifier)this.Channel.Module.Amplifier).IsInitializing; });
                  this.PhaseReverse.RequestSynchronizeOnEditableStateChanging(() => { return !((KDSPAmplifier)this.Channel.Module.Amplifier).IsInitializing; });
                  this.PhaseReverse.RequestSynchronizeLockingOnEditableLockingStateChanging(() => { return !((KDSPAmplifier)this.Channel.Module.Amplifier).IsInitializing; });
                  // When the editable phase reverse value changes, and the phase contribution is
                  // applied, the phase point generator gets a fresh modifier function so the
                  // computed phase response follows the new value. This cast assumes
                  // FrequencyResponseGenerator.Phase is a CompositePointGenerator.
                  this.PhaseReverse.ExecuteOnEditableStateChanged((s, e) =>
                  {
                        if (this.IsPhaseReverseContributeApplied)
                        {
                              ((CompositePointGenerator)FrequencyResponseGenerator.Phase).ModifierFunction = this.CreatePhaseModifierFunction();
                        }
                  });

                  // Both components are registered with the equalizer. Gain and delay come through
                  // the Create...Component overrides.
                  this.AddComponent(this.m_FiltersDefinition);
                  this.AddComponent(this.PhaseReverse);
            }

            private Boolean IsNotInitializing()
            {
                  return !((KDSPOutputEqualizer)((KDSPOutputEqualizerLayer)this.Layer).Equalizer).Channel.Module.Amplifier.IsInitializing;
            }

            protected override IEditableComponent<Double> CreateGainComponent()
            {
                  // Gain follows the same pattern as PhaseReverse. A value change sends SetGain,
                  // and a locking change rewrites collection.Gain in the channel locking
                  // collection before SetChannelLocking is sent.
                  LockableRemoteableComponent.WithCommand<Double> output = new LockableRemoteableComponent.WithCommand<Double>(this.Channel.ChannelLockCode, this, this.GetStateDetails<NumericalChangeableStateDetails>(OutputEqualizerGainStateDescriptor.Instance), value =>
                  {
                        ((KDSPAmplifier)this.Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new SetGain(this.Channel._GetDSPIdentifier(), value));
                  }, value =>
                  {
                        ChannelLockingParametersCollection collection = this.Channel._GetChannelLockingParameters();
                        collection.Gain = value;

                        ((KDSPAmplifier)this.Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new SetChannelLocking(this.Channel._GetDSPIdentifier(), collection));
                  });

                  output.RequestSynchronizeOnEditableStateChanging(() =>
                  {
                        return !((KDSPAmplifier)this.Channel.Module.Amplifier).IsInitializing;
                  });
                  output.RequestSynchronizeLockingOnEditableLockingStateChanging(() =>
                  {
                        return !((KDSPAmplifier)this.Channel.Module.Amplifier).IsInitializing;
                  });

                  return output;
            }

            protected override IEditableComponent<Double> CreateDelayComponent()
            {
                  // Delay mirrors the gain component, using SetDelay for values and
                  // collection.Delay for locking.
                  LockableRemoteableComponent.WithCommand<Double> output = new LockableRemoteableComponent.WithCommand<Double>(this.Channel.ChannelLockCode, this, this.GetStateDetails<NumericalChangeableStateDetails>(OutputEqualizerDelayStateDescriptor.Instance), value =>
                  {
                        ((KDSPAmplifier)this.Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new SetDelay(this.Channel._GetDSPIdentifier(), value));
                  }, value =>
                  {
                        ChannelLockingParametersCollection collection = this.Channel._GetChannelLockingParameters();
                        collection.Delay = value;

                        ((KDSPAmplifier)this.Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new SetChannelLocking(this.Channel._GetDSPIdentifier(), collection));
                  });

                  output.RequestSynchronizeOnEditableStateChanging(() =>
                  {
                        return !((KDSPAmplifier)this.Channel.Module.Amplifier).IsInitializing;
                  });
                  output.RequestSynchronizeLockingOnEditableLockingStateChanging(() =>
                  {
                        return !((KDSPAmplifier)this.Channel.Module.Amplifier).IsInitializing;
                  });

                  return output;
            }

            /// <summary>
            /// The layer is created and added after the base children, and then this equalizer
            /// subscribes to each filter's locking. Each filter is cast to
            /// KDSPOutputEqualizerFilter, so a layer with other filter types throws here.
            /// </summary>
            protected override void InitializeChildren()
            {
                  base.InitializeChildren();

                  KDSPOutputEqualizerLayer layer = new KDSPOutputEqualizerLayer();
                  this.Add(layer);

                  foreach (IFilter filter in layer.Filters)
                  {
                        ((KDSPOutputEqualizerFilter)filter).Locking.PropertyChanged += this.OnFilterLockingPropertyChanged;
                  }
            }

            /// <summary>
            /// Reacts only to changes of EditableState, and assumes the event args are the generic
            /// PropertyChangedEventArgs&lt;LockingType&gt;. While readable, it scans the layer and
            /// clears IsReadable only if every filter is Locked. For example, with three filters of
            /// which two are already Locked, locking the third makes the scan finish and IsReadable
            /// becomes false. While not readable, a new value other than Locked makes it readable
            /// again, and a Locked value leaves it false.
            /// </summary>
            private void OnFilterLockingPropertyChanged(Object sender, PropertyChangedEventArgs e)
            {
                  if (e.PropertyName.Equals("EditableState"))
                  {
                        PropertyChangedEventArgs<LockingType> args = (PropertyChangedEventArgs<LockingType>)e;

                        if (this.IsReadable)
                        {
                              foreach (KDSPOutputEqualizerFilter filter in this.Layers.ElementAt(0).Filters)
                              {
                                    if (filter.Locking.EditableState != LockingType.Locked)
                                    {
                                          return;
                                    }
                              }

                              this.SetIsReadable(false);
                        }
                        else
                        {
                              this.SetIsReadable(args.NewValue != LockingType.Locked);
                        }
                  }
            }

            /// <summary>
            /// Raises PropertyChanged only on a real change, passing the previous value (!value)
            /// and the new value.
            /// </summary>
            private void SetIsReadable(Boolean value)
            {
                  if (this.IsReadable != value)
                  {
                        this.IsReadable = value;
                        this.OnPropertyChanged("IsReadable", !value, value);
                  }
            }

            /// <summary>
            /// Gain and Delay are typed as IEditableComponent&lt;Double&gt;, so they are cast back
            /// to the lockable remote type to reach InvalidateRemoteState. After the four controls
            /// here, the layer invalidates its filters.
            /// </summary>
            internal void _OnLinkDown()
            {
                  ((LockableRemoteableComponent<UInt16, Double>)this.Delay).InvalidateRemoteState();
                  ((LockableRemoteableComponent<UInt16, Double>)this.Gain).InvalidateRemoteState();
                  this.m_FiltersDefinition.InvalidateRemoteState();
                  this.PhaseReverse.InvalidateRemoteState();

                  this.Layer._OnLinkDown();
            }

            /// <summary>
            /// Sets each component's remote state to its current editable value, then does the same
            /// for locking. FiltersDefinition has no locking, so only three components are
            /// realigned there. The layer does the same for its filters last.
            /// </summary>
            internal void _RealignRemoteStateFromEditableState()
            {
                  LockableRemoteableComponent.WithCommand<Double> gain = (LockableRemoteableComponent.WithCommand<Double>)this.Gain;
                  gain.UpdateRemoteState(gain.EditableState);
                  LockableRemoteableComponent.WithCommand<Double> delay = (LockableRemoteableComponent.WithCommand<Double>)this.Delay;
                  delay.UpdateRemoteState(delay.EditableState);
                  this.m_FiltersDefinition.UpdateRemoteState(this.m_FiltersDefinition.EditableState);
                  this.PhaseReverse.UpdateRemoteState(this.PhaseReverse.EditableState);

                  gain.UpdateRemoteLocking(gain.EditableLocking);
                  delay.UpdateRemoteLocking(delay.EditableLocking);
                  this.PhaseReverse.UpdateRemoteLocking(this.PhaseReverse.EditableLocking);

                  this.Layer._RealignRemoteStateFromEditableState();
            }

            /// <summary>
            /// Copies editable values and locking into a preset collection. FiltersDefinition adds
            /// a value but no locking entry. The layer then adds its filters' parameters to the
            /// same collection.
            /// </summary>
            internal void _PopulatePresetParameters(ChannelParametersCollection collection)
            {
                  collection.Delay = this.Delay.EditableState;
                  collection.Gain = this.Gain.EditableState;
                  collection.FiltersDefinition = this.m_FiltersDefinition.EditableState;
                  collection.IsPhaseReversed = this.PhaseReverse.EditableState;
                  collection.Locking.Delay = ((LockableRemoteableComponent<UInt16, Double>)this.Delay).EditableLocking;
                  collection.Locking.Gain = ((LockableRemoteableComponent<UInt16, Double>)this.Gain).EditableLocking;
                  collection.Locking.IsPhaseReversed = ((LockableRemoteableComponent<UInt16, Boolean>)this.PhaseReverse).EditableLocking;

                  this.Layer._PopulatePresetParameters(collection);
            }

            /// <summary>
            /// Fills only the locking fields, leaving the value fields of the collection alone,
            /// then lets the layer add its filters' locking.
            /// </summary>
            internal void _PopulateLockingParameters(ChannelLockingParametersCollection collection)
            {
                  collection.Delay = ((LockableRemoteableComponent<UInt16, Double>)this.Delay).EditableLocking;
                  collection.Gain = ((LockableRemoteableComponent<UInt16, Double>)this.Gain).EditableLocking;
                  collection.IsPhaseReversed = ((LockableRemoteableComponent<UInt16, Boolean>)this.PhaseReverse).EditableLocking;

                  this.Layer._PopulateLockingParameters(collection);
            }

            /// <summary>
            /// State details are looked up on the amplifier's model instead of on the equalizer, so
            /// this works only after the Channel, Module and Amplifier chain is in place.
            /// </summary>
            public override T GetStateDetails<T>(StateDescriptor descriptor)
            {
                  return this.Channel.Module.Amplifier.Model.GetStateDetails<T>(descriptor);
            }

            /// <summary>
            /// AsReadOnly returns a view over the live list, so later add and remove calls show
            /// through it, but callers cannot change the list through it.
            /// </summary>
            public IEnumerable<CustomFIRWrapper> GetCustomFIRWrappersLibrary()
            {
                  return m_CustomFIRWrappers.AsReadOnly();
            }

            /// <summary>
            /// Contains uses CustomFIRWrapper equality. A wrapper equal to one already stored is
            /// rejected and the method returns false, with the list unchanged.
            /// </summary>
            public Boolean AddCustomFIRWrapperToLibrary(CustomFIRWrapper wrapper)
            {
                  if (!m_CustomFIRWrappers.Contains(wrapper))
                  {
                        m_CustomFIRWrappers.Add(wrapper);
                        return true;
                  }

                  return false; 
            }

            public Boolean RemoveCustomFIRWrapperFromLibrary(CustomFIRWrapper wrapper)
            {
                  // List.Remove removes only the first equal entry and returns false if there was
                  // none.
                  return m_CustomFIRWrappers.Remove(wrapper);
            }

            /// <summary>
            /// Adds DeviceFamilyId and a CustomFIRWrappers byte array to the base status. The
            /// layout is an Int32 outer version 0 and an Int32 count, then one record per wrapper.
            /// Each record holds an Int32 entry version 1, the name, the sample rate as UInt32, the
            /// taps, the primary and secondary colors as A, R, G, B bytes, the reference file and
            /// the reference index. For two wrappers, the array starts with 0, 2, and then has two
            /// records that each begin with 1.
            /// </summary>
            public override BaseStatus GetStatus(StatusOperation operation)
            {
                  BaseStatus status = base.GetStatus(operation);

                  status.Registry.Add("DeviceFamilyId", this.Channel.Module.Amplifier.Model.DeviceFamily.ID);

                  using (SerializationWriter writer = new SerializationWriter())
                  {
                        writer.Write((Int32)0); // Version.

                        writer.Write(m_CustomFIRWrappers.Count);
                        foreach (CustomFIRWrapper customFIRFilter in m_CustomFIRWrappers)
                        {
                              writer.Write((Int32)1); // Version.

                              writer.Write(customFIRFilter.Name);
                              writer.Write((UInt32)customFIRFilter.SampleRate);
                              writer.Write(customFIRFilter.Taps);
                              writer.Write(customFIRFilter.PrimaryColor.A);
                              writer.Write(customFIRFilter.PrimaryColor.R);
                              writer.Write(customFIRFilter.PrimaryColor.G);
                              writer.Write(customFIRFilter.PrimaryColor.B);
                              writer.Write(customFIRFilter.SecondaryColor.A);
                              writer.Write(customFIRFilter.SecondaryColor.R);
                              writer.Write(customFIRFilter.SecondaryColor.G);
                              writer.Write(customFIRFilter.SecondaryColor.B);
                              // A null reference file is written as an empty string, so after
                              // SetStatus the reloaded wrapper has an empty ReferenceFile rather
                              // than null.
                              writer.Write(String.IsNullOrEmpty(customFIRFilter.ReferenceFile) ? String.Empty : customFIRFilter.ReferenceFile);
                              writer.Write(customFIRFilter.ReferenceFilterIndex);
                        }

                        // The indexer overwrites any CustomFIRWrappers entry that base.GetStatus
                        // may already have put in the registry.
                        status.Registry["CustomFIRWrappers"] = writer.ToArray();
                  }

                  return status;
            }

            /// <summary>
            /// Restores base state first. The library is cleared before the registry is read, so a
            /// status without the key, or one with an empty or non-byte value, leaves the library
            /// empty.
            /// </summary>
            public override void SetStatus(BaseStatus status, StatusOperation operation)
            {
                  base.SetStatus(status, operation);

                  this.m_CustomFIRWrappers.Clear();

                  Object value;
                  if (status.Registry.TryGetValue("CustomFIRWrappers", out value))
                  {
                        Byte[] customFIRWrappersBytes = value as Byte[];
                        if (customFIRWrappersBytes != null && customFIRWrappersBytes.Length > 0)
                        {
                              try
                              {
                                    using (SerializationReader reader = new SerializationReader(customFIRWrappersBytes))
                                    {
                                          Int32 version = reader.ReadInt32();

                                          // Only outer version 0 is understood. Any other version
                                          // leaves the library empty.
                                          if (version == 0)
                                          {
                                                Int32 count = reader.ReadInt32();
                                                if (count > 0)
                                                {
                                                      for (Int32 i = 0; i < count; i++)
                                                      {
                                                            Int32 internalVersion = reader.ReadInt32();
                                                            switch (internalVersion)
                                                            {
                                                                  // Entry version 0 stores no sample rate, so the
                                                                  // wrapper is built with default(SamplingRate). Its
                                                                  // remaining fields are read in the same order as
                                                                  // version 1.
                                                                  case 0:
                                                                  {
                                                                        String name = reader.ReadString();
                                                                        Double[] taps = reader.ReadDoubleArray();

                                                                        CustomFIRWrapper customFIRFilter = new CustomFIRWrapper(name, default(SamplingRate), taps);
                                                                        // C# evaluates the arguments from left to right, so
                                                                        // the four bytes are consumed in the A, R, G, B
                                                                        // order GetStatus writes them.
                                                                        customFIRFilter.PrimaryColor = System.Windows.Media.Color.FromArgb(reader.ReadByte(), reader.ReadByte(), reader.ReadByte(), reader.ReadByte());
                                                                        customFIRFilter.SecondaryColor = System.Windows.Media.Color.FromArgb(reader.ReadByte(), reader.ReadByte(), reader.ReadByte(), reader.ReadByte());
                                                                        customFIRFilter.ReferenceFile = reader.ReadString();
                                                                        customFIRFilter.ReferenceFilterIndex = reader.ReadInt32();

                                                                        // Entries equal to one already loaded are dropped by
                                                                        // the library's duplicate check.
                                                                        this.AddCustomFIRWrapperToLibrary(customFIRFilter);
                                                                        break;
                                                                  }
                                                                  case 1:
                                                                  {
                                                                        String name = reader.ReadString();
                                                                        // Version 1 reads the UInt32 sample rate between the
                                                                        // name and the taps, matching the order GetStatus
                                                                        // writes.
                                                                        SamplingRate samplingRate = (SamplingRate)reader.ReadUInt32();
                                                                        Double[] taps = reader.ReadDoubleArray();

                                                                        CustomFIRWrapper customFIRFilter = new CustomFIRWrapper(name, samplingRate, taps);
                                                                        customFIRFilter.PrimaryColor = System.Windows.Media.Color.FromArgb(reader.ReadByte(), reader.ReadByte(), reader.ReadByte(), reader.ReadByte());
                                                                        customFIRFilter.SecondaryColor = System.Windows.Media.Color.FromArgb(reader.ReadByte(), reader.ReadByte(), reader.ReadByte(), reader.ReadByte());
                                                                        customFIRFilter.ReferenceFile = reader.ReadString(); 
                                                                        customFIRFilter.ReferenceFilterIndex = reader.ReadInt32();

                                                                        this.AddCustomFIRWrapperToLibrary(customFIRFilter);
                                                                        break;
                                                                  }
                                                            }
                                                      }
                                                }
                                          }
                                    }
                              }
                              catch (Exception)
                              {
                              }
                        }
                  }
            }

            /// <summary>
            /// Applies a device status report: values go to remote state and locking to remote
            /// locking for the controls here. The layer then handles its filters, and its boolean
            /// result becomes this method's result.
            /// </summary>
            internal Boolean _UpdateChannelStatusOperationHandler(UpdateChannelStatus operation)
            {
                  LockableRemoteableComponent.WithCommand<Double> gain = (LockableRemoteableComponent.WithCommand<Double>)this.Gain;
                  LockableRemoteableComponent.WithCommand<Double> delay = (LockableRemoteableComponent.WithCommand<Double>)this.Delay;

                  gain.UpdateRemoteState(operation.Parameters.Gain);
                  delay.UpdateRemoteState(operation.Parameters.Delay);
                  this.m_FiltersDefinition.UpdateRemoteState(operation.Parameters.FiltersDefinition);
                  this.PhaseReverse.UpdateRemoteState(operation.Parameters.IsPhaseReversed);

                  gain.UpdateRemoteLocking(operation.Parameters.Locking.Gain);
                  delay.UpdateRemoteLocking(operation.Parameters.Locking.Delay);
                  this.PhaseReverse.UpdateRemoteLocking(operation.Parameters.Locking.IsPhaseReversed);

                  return this.Layer._UpdateChannelStatusOperationHandler(operation);
            }

            /// <summary>
            /// Sets editable values and editable locking from a preset collection, the reverse of
            /// _PopulatePresetParameters, then passes the collection to the layer for its filters.
            /// </summary>
            public void ImportParameters(ChannelParametersCollection collection)
            {
                  LockableRemoteableComponent.WithCommand<Double> gain = (LockableRemoteableComponent.WithCommand<Double>)this.Gain;
                  LockableRemoteableComponent.WithCommand<Double> delay = (LockableRemoteableComponent.WithCommand<Double>)this.Delay;

                  gain.EditableState = collection.Gain;
                  delay.EditableState = collection.Delay;
                  this.m_FiltersDefinition.EditableState = collection.FiltersDefinition;
                  this.PhaseReverse.EditableState = collection.IsPhaseReversed;

                  gain.EditableLocking = collection.Locking.Gain;
                  delay.EditableLocking = collection.Locking.Delay;
                  this.PhaseReverse.EditableLocking = collection.Locking.IsPhaseReversed;

                  this.Layer.ImportParameters(collection);
            }

            /// <summary>
            /// Reports the editable phase reverse value, not the value last reported by the device.
            /// </summary>
            protected override Boolean GetPhaseReverseStatus()
            {
                  return this.PhaseReverse.EditableState;
            }

            #endregion
      }
}
