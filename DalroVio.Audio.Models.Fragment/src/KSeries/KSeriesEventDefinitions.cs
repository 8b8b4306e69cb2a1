/*
 * Defines the fixed set of events monitored on KAmplifier devices: loss of the selected AES3 input
 * signal, plus protection and load impedance faults for the first and last matching channel. Each
 * event pairs a GUID string and an event group with a condition derived from
 * SingleValueMultiObservableCondition. The condition is given parallel arrays of source
 * extractors, property-name filters and value readers. Its evaluation lambda then reads those
 * values by the same positions from a snapshot and reports whether the event is active and at what
 * severity. Every condition is built once, in the static list, with 10 second and 5 second delays.
 */
using DalroVio.Audio.Common.KAESOP;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities.Components.Generic;
using DalroVio.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DalroVio.Entities;
namespace DalroVio.Audio.Models.KSeries;

/// <summary>
/// Holds the definitions as a static singleton, so every caller of GetEventDefinitions sees the
/// same EventDefinition and condition instances.
/// </summary>
public static class KSeriesEventDefinitions
{
    /// <summary>
    /// Five definitions. The two protection conditions share the Protection group and the two
    /// impedance conditions share ImpedanceOutOfRange, so within a group only the GUID string and
    /// the channel the condition selects tell them apart. Every entry passes 10 s as
    /// activationDelay and 5 s as deactivationDelay.
    /// </summary>
    private static readonly List<EventDefinition> m_EventDefinitions = new List<EventDefinition>
    {
        new EventDefinition(
            "{DEF59820-56E9-446E-A7DB-27C49C34DF79}",
            DalroVio.Audio.Events.EventGroupIdentifiers.AES3Lost,
            new AES3EventCondition(TimeSpan.FromSeconds(10.0), TimeSpan.FromSeconds(5.0))),
        new EventDefinition(
            "{13C014FF-D7B8-4030-9407-7A2670D58941}",
            DalroVio.Audio.Events.EventGroupIdentifiers.Protection,
            new ProtectionCh1(TimeSpan.FromSeconds(10.0), TimeSpan.FromSeconds(5.0))),
        new EventDefinition(
            "{C6B75116-6299-44ac-92E7-A08FB4CBD853}",
            DalroVio.Audio.Events.EventGroupIdentifiers.Protection,
            new ProtectionCh2(TimeSpan.FromSeconds(10.0), TimeSpan.FromSeconds(5.0))),
        new EventDefinition(
            "{D984B223-87E5-402e-9565-F17A68C8602F}",
            DalroVio.Audio.Events.EventGroupIdentifiers.ImpedanceOutOfRange,
            new ImpedanceOutOfRangeCh1(TimeSpan.FromSeconds(10.0), TimeSpan.FromSeconds(5.0))),
        new EventDefinition(
            "{E5781742-4703-4c06-8940-224F0DF73AEB}",
            DalroVio.Audio.Events.EventGroupIdentifiers.ImpedanceOutOfRange,
            new ImpedanceOutOfRangeCh2(TimeSpan.FromSeconds(10.0), TimeSpan.FromSeconds(5.0)))
    };

    /// <summary>
    /// Returns a read-only wrapper over the shared list rather than the list itself, so callers
    /// cannot add or remove definitions through it; the definitions it yields are the same objects
    /// held here.
    /// </summary>
    public static IEnumerable<EventDefinition> GetEventDefinitions() => m_EventDefinitions.AsReadOnly();

    /// <summary>
    /// Flags the amplifier's currently selected AES3 signal as missing. It watches five sources at
    /// fixed positions: 0 the amplifier input routing, 1 the KAESOP AES3 routing, 2 rear stream
    /// presence, 3 stream 1 presence and 4 stream 2 presence. The evaluation indexes snapshot
    /// values by these positions, so any reordering must be applied to all three arrays and the
    /// switch together.
    /// </summary>
    private class AES3EventCondition :
        SingleValueMultiObservableCondition
    {
        /// <summary>
        /// Routing sources are matched on EditableState changes and presence sources on RemoteState
        /// changes; the readers cast each source to the matching component type, so a source of
        /// another type would fail the cast.
        /// </summary>
        public AES3EventCondition(TimeSpan activationDelay, TimeSpan deactivationDelay)
            : base(
                activationDelay,
                deactivationDelay,
                target => target is KAmplifier,
                new TryExtract<INotifyPropertyChanged>[]
                {
                    (object target, out INotifyPropertyChanged observable) =>
                    {
                        // Each extractor reports success unconditionally, and its cast to
                        // KAmplifier matches the target predicate passed just above.
                        observable = ((KAmplifier)target).InputRouting;
                        return true;
                    },
                    (object target, out INotifyPropertyChanged observable) =>
                    {
                        // The KAESOP routing is watched even when the amplifier input is not
                        // routed to KAESOP; the evaluation only consults it in the KAESOP case.
                        observable = ((KAmplifier)target).KAESOP.InputRouting;
                        return true;
                    },
                    (object target, out INotifyPropertyChanged observable) =>
                    {
                        // Position 2 serves both plain AES3 routing and KAESOP routing with the
                        // rear stream selected.
                        observable = ((KAmplifier)target).KAESOP.AES3StreamRear.SignalPresence;
                        return true;
                    },
                    (object target, out INotifyPropertyChanged observable) =>
                    {
                        observable = ((KAmplifier)target).KAESOP.AES3Stream1.SignalPresence;
                        return true;
                    },
                    (object target, out INotifyPropertyChanged observable) =>
                    {
                        observable = ((KAmplifier)target).KAESOP.AES3Stream2.SignalPresence;
                        return true;
                    }
                },
                new Func<object, INotifyPropertyChanged, string, bool>[]
                {
                    (target, observable, propertyName) => propertyName.Equals("EditableState"),
                    (target, observable, propertyName) => propertyName.Equals("EditableState"),
                    (target, observable, propertyName) => propertyName.Equals("RemoteState"),
                    (target, observable, propertyName) => propertyName.Equals("RemoteState"),
                    (target, observable, propertyName) => propertyName.Equals("RemoteState")
                },
                new Extract<INotifyPropertyChanged, object>[]
                {
                    observable => ((IEditableComponent<InputRouting>)observable).EditableState,
                    observable => ((IEditableComponent<AES3InputRouting>)observable).EditableState,
                    observable => ((IRemoteComponent<bool>)observable).RemoteState,
                    observable => ((IRemoteComponent<bool>)observable).RemoteState,
                    observable => ((IRemoteComponent<bool>)observable).RemoteState
                },
                snapshot =>
                {
                    // Values arrive as objects in extractor order and are unboxed to the types the
                    // readers produced.
                    var values = snapshot.Values;
                    var inputRouting = (InputRouting)values[0];
                    // Starting at true means any input routing other than AES3 or KAESOP, and any
                    // AES3 routing other than the three listed, yields no event.
                    bool signalPresent = true;
                    switch (inputRouting)
                    {
                        case InputRouting.AES3:
                            signalPresent = (bool)values[2];
                            break;
                        case InputRouting.KAESOP:
                            // For KAESOP input, the AES3 routing picks which stream's presence
                            // counts; for example, Stream2 selected with stream 2 presence false
                            // gives signalPresent false.
                            switch ((AES3InputRouting)values[1])
                            {
                                case AES3InputRouting.Rear:
                                    signalPresent = (bool)values[2];
                                    break;
                                case AES3InputRouting.Stream1:
                                    signalPresent = (bool)values[3];
                                    break;
                                case AES3InputRouting.Stream2:
                                    signalPresent = (bool)values[4];
                                    break;
                            }
                            break;
                    }
                    // The event is active exactly when the selected signal is absent. Severity
                    // stays Error whether active or not, unlike the other conditions here, which
                    // drop to None when inactive.
                    return new SingleValueMultiObservableEvaluation(snapshot, !signalPresent, Severity.Error);
                })
        {
        }
    }

    /// <summary>
    /// Checks the first channel's measured load impedance against a band around its reference.
    /// Positions are: 0 channel number, 1 measured impedance, 2 lower bound, 3 upper bound, 4
    /// whether the target entity is linked, and 5 whether the reference is still being computed.
    /// </summary>
    private class ImpedanceOutOfRangeCh1 : SingleValueMultiObservableCondition
    {
        public ImpedanceOutOfRangeCh1(TimeSpan activationDelay, TimeSpan deactivationDelay)
            : base(
                activationDelay,
                deactivationDelay,
                target => target is KAmplifier,
                new TryExtract<INotifyPropertyChanged>[]
                {
                    (object target, out INotifyPropertyChanged observable) =>
                    {
                        // FirstOrDefault picks the first load impedance component the target's
                        // search returns, which is what ties this class to the first channel.
                        var loadImpedance = ((IComponentContainer)target)
                            .FindComponents<IRemoteComponent<double>>(c => c.StateDetails.Descriptor == LoadImpedanceStateDescriptor.Instance)
                            .FirstOrDefault();
                        observable = loadImpedance;
                        // Position 0 watches the component's container rather than the component.
                        // Extraction fails if there is no component or its container does not
                        // implement INotifyPropertyChanged. Its filter matches no property name,
                        // and its reader casts the container to Channel and gives GlobalIndex + 1,
                        // so GlobalIndex 0 is reported as channel 1.
                        return loadImpedance != null && (observable = loadImpedance.Container as INotifyPropertyChanged) != null;
                    },
                    (object target, out INotifyPropertyChanged observable) =>
                    {
                        var loadImpedance = ((IComponentContainer)target)
                            .FindComponents<IRemoteComponent<double>>(c => c.StateDetails.Descriptor == LoadImpedanceStateDescriptor.Instance)
                            .FirstOrDefault();
                        observable = loadImpedance;
                        // Position 1 is the load impedance component itself, matched on
                        // RemoteState changes.
                        return loadImpedance != null;
                    },
                    (object target, out INotifyPropertyChanged observable) =>
                    {
                        // Positions 2 and 3 both resolve the same reference component; position 2
                        // is matched on ComputedState, while the filter for position 3 matches no
                        // name.
                        var referenceImpedance = ((IComponentContainer)target)
                            .FindComponents<IComputedComponent<double>>(c => c.StateDetails.Descriptor == ReferenceLoadImpedanceStateDescriptor.Instance)
                            .FirstOrDefault();
                        observable = referenceImpedance;
                        return referenceImpedance != null;
                    },
                    (object target, out INotifyPropertyChanged observable) =>
                    {
                        var referenceImpedance = ((IComponentContainer)target)
                            .FindComponents<IComputedComponent<double>>(c => c.StateDetails.Descriptor == ReferenceLoadImpedanceStateDescriptor.Instance)
                            .FirstOrDefault();
                        observable = referenceImpedance;
                        return referenceImpedance != null;
                    },
                    (object target, out INotifyPropertyChanged observable) =>
                    {
                        // Position 4 requires the target itself to be a RemoteableEntity and is
                        // matched on IsLinked.
                        var entity = target as RemoteableEntity;
                        observable = entity;
                        return entity != null;
                    },
                    (object target, out INotifyPropertyChanged observable) =>
                    {
                        // Position 5 again uses the reference component, matched on IsComputing.
                        var referenceImpedance = ((IComponentContainer)target)
                            .FindComponents<IComputedComponent<double>>(c => c.StateDetails.Descriptor == ReferenceLoadImpedanceStateDescriptor.Instance)
                            .FirstOrDefault();
                        observable = referenceImpedance;
                        return referenceImpedance != null;
                    }
                },
                new Func<object, INotifyPropertyChanged, string, bool>[]
                {
                    (target, observable, propertyName) => false,
                    (target, observable, propertyName) => propertyName.Equals("RemoteState"),
                    (target, observable, propertyName) => propertyName.Equals("ComputedState"),
                    (target, observable, propertyName) => false,
                    (target, observable, propertyName) => propertyName.Equals("IsLinked"),
                    (target, observable, propertyName) => propertyName.Equals("IsComputing")
                },
                new Extract<INotifyPropertyChanged, object>[]
                {
                    observable => ((Channel)observable).GlobalIndex + 1,
                    observable => ((IRemoteComponent<double>)observable).RemoteState,
                    observable =>
                    {
                        // Below 30, the lower bound is the reference minus 20 percent, rounded to
                        // two decimals: a reference of 8.0 gives 6.4. At 30 or more, the reference
                        // passes through unchanged.
                        double reference = ((IComputedComponent<double>)observable).ComputedState;
                        return reference < 30.0 ? Math.Round(reference - reference * 0.2, 2) : reference;
                    },
                    observable =>
                    {
                        double reference = ((IComputedComponent<double>)observable).ComputedState;
                        // The upper bound mirrors the lower one: a reference of 8.0 gives 9.6, so
                        // a linked channel counts as in range from 6.4 to 9.6.
                        return reference < 30.0 ? Math.Round(reference + reference * 0.2, 2) : reference;
                    },
                    observable => ((RemoteableEntity)observable).IsLinked,
                    observable => ((IComputedComponent<double>)observable).IsComputing
                },
                snapshot =>
                {
                    double impedance = (double)snapshot.Values[1];
                    double minimum = (double)snapshot.Values[2];
                    double maximum = (double)snapshot.Values[3];
                    bool isLinked = (bool)snapshot.Values[4];
                    bool isComputing = (bool)snapshot.Values[5];
                    // The token's current activation state is read so the unlinked branch can hand
                    // it back.
                    bool isActive = snapshot.Token.IsActive;
                    if (isLinked)
                    {
                        // Any of these counts as in range: a reference still computing, any of the
                        // measured, lower or upper values at or above 30, or the measured value
                        // inside the band. With a reference of 8.0, a measurement of 12.0 is out
                        // of range, but 35.0 is treated as in range.
                        bool inRange = isComputing || impedance >= 30.0 || minimum >= 30.0 || maximum >= 30.0 || impedance >= minimum && impedance <= maximum;
                        // Out of range makes the event active with Warning; in range clears it
                        // with None.
                        return new SingleValueMultiObservableEvaluation(snapshot, !inRange, inRange ? Severity.None : Severity.Warning);
                    }
                    // When the entity is not linked, the measured values are ignored and the
                    // token's current IsActive is returned unchanged, so this evaluation neither
                    // raises nor clears the event; an active state keeps Warning.
                    return new SingleValueMultiObservableEvaluation(snapshot, isActive, isActive ? Severity.Warning : Severity.None);
                })
        {
        }
    }

    /// <summary>
    /// Same checks, positions and bounds as ImpedanceOutOfRangeCh1, but every lookup takes the last
    /// matching component instead of the first, selecting the second channel when the target has
    /// two. If only one matching component exists, both classes resolve to the same one.
    /// </summary>
    private class ImpedanceOutOfRangeCh2 : SingleValueMultiObservableCondition
    {
        public ImpedanceOutOfRangeCh2(TimeSpan activationDelay, TimeSpan deactivationDelay)
            : base(
                activationDelay,
                deactivationDelay,
                target => target is KAmplifier,
                new TryExtract<INotifyPropertyChanged>[]
                {
                    (object target, out INotifyPropertyChanged observable) =>
                    {
                        // LastOrDefault is the only difference from the Ch1 extractors, so the
                        // channel number at position 0 comes from the last component's container.
                        var loadImpedance = ((IComponentContainer)target)
                            .FindComponents<IRemoteComponent<double>>(c => c.StateDetails.Descriptor == LoadImpedanceStateDescriptor.Instance)
                            .LastOrDefault();
                        observable = loadImpedance;
                        return loadImpedance != null && (observable = loadImpedance.Container as INotifyPropertyChanged) != null;
                    },
                    (object target, out INotifyPropertyChanged observable) =>
                    {
                        var loadImpedance = ((IComponentContainer)target)
                            .FindComponents<IRemoteComponent<double>>(c => c.StateDetails.Descriptor == LoadImpedanceStateDescriptor.Instance)
                            .LastOrDefault();
                        observable = loadImpedance;
                        return loadImpedance != null;
                    },
                    (object target, out INotifyPropertyChanged observable) =>
                    {
                        var referenceImpedance = ((IComponentContainer)target)
                            .FindComponents<IComputedComponent<double>>(c => c.StateDetails.Descriptor == ReferenceLoadImpedanceStateDescriptor.Instance)
                            .LastOrDefault();
                        observable = referenceImpedance;
                        return referenceImpedance != null;
                    },
                    (object target, out INotifyPropertyChanged observable) =>
                    {
                        var referenceImpedance = ((IComponentContainer)target)
                            .FindComponents<IComputedComponent<double>>(c => c.StateDetails.Descriptor == ReferenceLoadImpedanceStateDescriptor.Instance)
                            .LastOrDefault();
                        observable = referenceImpedance;
                        return referenceImpedance != null;
                    },
                    (object target, out INotifyPropertyChanged observable) =>
                    {
                        var entity = target as RemoteableEntity;
                        observable = entity;
                        return entity != null;
                    },
                    (object target, out INotifyPropertyChanged observable) =>
                    {
                        var referenceImpedance = ((IComponentContainer)target)
                            .FindComponents<IComputedComponent<double>>(c => c.StateDetails.Descriptor == ReferenceLoadImpedanceStateDescriptor.Instance)
                            .LastOrDefault();
                        observable = referenceImpedance;
                        return referenceImpedance != null;
                    }
                },
                new Func<object, INotifyPropertyChanged, string, bool>[]
                {
                    (target, observable, propertyName) => false,
                    (target, observable, propertyName) => propertyName.Equals("RemoteState"),
                    (target, observable, propertyName) => propertyName.Equals("ComputedState"),
                    (target, observable, propertyName) => false,
                    (target, observable, propertyName) => propertyName.Equals("IsLinked"),
                    (target, observable, propertyName) => propertyName.Equals("IsComputing")
                },
                new Extract<INotifyPropertyChanged, object>[]
                {
                    observable => ((Channel)observable).GlobalIndex + 1,
                    observable => ((IRemoteComponent<double>)observable).RemoteState,
                    observable =>
                    {
                        double reference = ((IComputedComponent<double>)observable).ComputedState;
                        // The same 20 percent band applies: a reference of 20.0 gives bounds of
                        // 16.0 and 24.0.
                        return reference < 30.0 ? Math.Round(reference - reference * 0.2, 2) : reference;
                    },
                    observable =>
                    {
                        double reference = ((IComputedComponent<double>)observable).ComputedState;
                        return reference < 30.0 ? Math.Round(reference + reference * 0.2, 2) : reference;
                    },
                    observable => ((RemoteableEntity)observable).IsLinked,
                    observable => ((IComputedComponent<double>)observable).IsComputing
                },
                snapshot =>
                {
                    double impedance = (double)snapshot.Values[1];
                    double minimum = (double)snapshot.Values[2];
                    double maximum = (double)snapshot.Values[3];
                    bool isLinked = (bool)snapshot.Values[4];
                    bool isComputing = (bool)snapshot.Values[5];
                    bool isActive = snapshot.Token.IsActive;
                    if (isLinked)
                    {
                        // Same range rule as Ch1: with the 16.0 to 24.0 band, a linked measurement
                        // of 15.0 raises a Warning, while a measurement of 30.0 or more does not.
                        bool inRange = isComputing || impedance >= 30.0 || minimum >= 30.0 || maximum >= 30.0 || impedance >= minimum && impedance <= maximum;
                        return new SingleValueMultiObservableEvaluation(snapshot, !inRange, inRange ? Severity.None : Severity.Warning);
                    }
                    // Unlinked entities keep the token's current state, as in Ch1.
                    return new SingleValueMultiObservableEvaluation(snapshot, isActive, isActive ? Severity.Warning : Severity.None);
                })
        {
        }
    }

    /// <summary>
    /// Reports the first channel as in protection. Position 0 is the channel number read from the
    /// protection component's container, and position 1 is the component's ProtectionType, matched
    /// on RemoteState changes.
    /// </summary>
    private class ProtectionCh1 : SingleValueMultiObservableCondition
    {
        public ProtectionCh1(TimeSpan activationDelay, TimeSpan deactivationDelay)
            : base(
                activationDelay,
                deactivationDelay,
                target => target is KAmplifier,
                new TryExtract<INotifyPropertyChanged>[]
                {
                    (object target, out INotifyPropertyChanged observable) =>
                    {
                        // FirstOrDefault selects the first protection component returned by the
                        // search. Extraction fails when none exists or, for position 0, when its
                        // container does not implement INotifyPropertyChanged.
                        var protection = ((IComponentContainer)target)
                            .FindComponents<IRemoteComponent<ProtectionType>>(c => c.StateDetails.Descriptor == ProtectionStateDescriptor.Instance)
                            .FirstOrDefault();
                        observable = protection;
                        return protection != null && (observable = protection.Container as INotifyPropertyChanged) != null;
                    },
                    (object target, out INotifyPropertyChanged observable) =>
                    {
                        var protection = ((IComponentContainer)target)
                            .FindComponents<IRemoteComponent<ProtectionType>>(c => c.StateDetails.Descriptor == ProtectionStateDescriptor.Instance)
                            .FirstOrDefault();
                        observable = protection;
                        return protection != null;
                    }
                },
                new Func<object, INotifyPropertyChanged, string, bool>[]
                {
                    (target, observable, propertyName) => false,
                    (target, observable, propertyName) => propertyName.Equals("RemoteState")
                },
                new Extract<INotifyPropertyChanged, object>[]
                {
                    observable => ((Channel)observable).GlobalIndex + 1,
                    observable => ((IRemoteComponent<ProtectionType>)observable).RemoteState
                },
                snapshot =>
                {
                    // Any ProtectionType other than None makes the event active at Error severity;
                    // None clears it with Severity.None.
                    bool inProtection = (ProtectionType)snapshot.Values[1] != ProtectionType.None;
                    return new SingleValueMultiObservableEvaluation(snapshot, inProtection, inProtection ? Severity.Error : Severity.None);
                })
        {
        }
    }

    /// <summary>
    /// Identical to ProtectionCh1 except that both lookups take the last matching protection
    /// component. That is the second channel when two exist, and the same component as
    /// ProtectionCh1 when only one does.
    /// </summary>
    private class ProtectionCh2 : SingleValueMultiObservableCondition
    {
        public ProtectionCh2(TimeSpan activationDelay, TimeSpan deactivationDelay)
            : base(
                activationDelay,
                deactivationDelay,
                target => target is KAmplifier,
                new TryExtract<INotifyPropertyChanged>[]
                {
                    (object target, out INotifyPropertyChanged observable) =>
                    {
                        // Only LastOrDefault differs from the Ch1 lookup.
                        var protection = ((IComponentContainer)target)
                            .FindComponents<IRemoteComponent<ProtectionType>>(c => c.StateDetails.Descriptor == ProtectionStateDescriptor.Instance)
                            .LastOrDefault();
                        observable = protection;
                        return protection != null && (observable = protection.Container as INotifyPropertyChanged) != null;
                    },
                    (object target, out INotifyPropertyChanged observable) =>
                    {
                        var protection = ((IComponentContainer)target)
                            .FindComponents<IRemoteComponent<ProtectionType>>(c => c.StateDetails.Descriptor == ProtectionStateDescriptor.Instance)
                            .LastOrDefault();
                        observable = protection;
                        return protection != null;
                    }
                },
                new Func<object, INotifyPropertyChanged, string, bool>[]
                {
                    (target, observable, propertyName) => false,
                    (target, observable, propertyName) => propertyName.Equals("RemoteState")
                },
                new Extract<INotifyPropertyChanged, object>[]
                {
                    observable => ((Channel)observable).GlobalIndex + 1,
                    observable => ((IRemoteComponent<ProtectionType>)observable).RemoteState
                },
                snapshot =>
                {
                    // Same rule as Ch1: a RemoteState of None yields an inactive event with
                    // Severity.None, and any other protection type yields an active one with
                    // Error.
                    bool inProtection = (ProtectionType)snapshot.Values[1] != ProtectionType.None;
                    return new SingleValueMultiObservableEvaluation(snapshot, inProtection, inProtection ? Severity.Error : Severity.None);
                })
        {
        }
    }
}
