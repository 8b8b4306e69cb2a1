/*
 * Detects amplifier fault events. The plugin supplies no entity models. On activation it registers
 * localization keys for event groups and event id strings. On each configuration load it rebuilds
 * a static list of event definitions, each joining an id string and a group to a condition object.
 * Every condition hands its SingleValueMultiObservableCondition base five things: a target filter,
 * and three arrays matched by index that find an observable on the target, pick the
 * property-change names that matter, and read one value each. The fifth is an evaluation that
 * turns the resulting snapshot.Values, in the same index order, into an active flag and a
 * severity.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Armonia.Common.Events;
using Armonia.Common.Events.Localization;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Interfaces;
using DalroVio.Entities.Windows;
using DalroVio.Events;
using DalroVio.Events.Declarations;
using DalroVio.Plugins;
using DalroVio.Xml.Serialization;

namespace DalroVio.Audio.Models.Plugins {
    /// <summary>
    /// The plugin keeps no instance state of its own; all event data sits in the static definition
    /// list, so every instance shares it.
    /// </summary>
    [PluginInformation("1C1E6B8D-7C68-4788-9B93-683E9AABBB70", "Garsalin models events",
         typeof(EntityModelPlugin), Author = "Jane Doe", Description = "Dummy plugin used provide events",
         Version = "1.3.0.0", LoadPriority = 90,
         Signature =
           "783863AA59718E93A13E481FEEE28377461C88B85FFB7B21AE063DE495806DBCD47B82B2FE4D3023E6A4014ED8828AC013A730EBBD34EBAA870F0F63F9391AA8A0E906C2582AA1C7EA4B47B81C626083B3A9F6684432FE13977E566C98E7F8AA832A03734F7844B55124484F678BD8018DBA206115B9559F6A1EF11563FC0D8A")]
    public class ModelsEventsPlugin : EntityModelPlugin {
        /// <summary>
        /// Shared by every instance of the plugin. It is filled in OnConfigurationLoaded. Each call
        /// to that method empties it first, then adds the six definitions.
        /// </summary>
        private static readonly List<EventDefinition> m_EventDefinitions = new();


        /// <summary>
        /// Returns a read-only view over the static list rather than a copy. Callers holding the
        /// result therefore see the contents that the latest OnConfigurationLoaded call left there.
        /// </summary>
        public static IEnumerable<EventDefinition> GetEventDefinitions() {
            return m_EventDefinitions.AsReadOnly();
        }
        /// <summary>
        /// The iterator ends at once, so enumerating this property gives an empty sequence and the
        /// plugin adds no models to the host.
        /// </summary>
        public override IEnumerable<IEntityModel> Models {
            get {
                yield break;
            }
        }
        /// <summary>
        /// Passes the host straight to the base class; this class keeps no per-instance fields to
        /// set up.
        /// </summary>
        protected ModelsEventsPlugin(IEntityModelPluginHost host) : base(host) { }


        /// <summary>
        /// Maps group identifiers and event id strings to localization keys. The id strings here
        /// are the same literals passed to EventDefinition in OnConfigurationLoaded, so changing
        /// one side without the other breaks the link between a definition and its key.
        /// </summary>
        protected override void OnActivate() {
            base.OnActivate();
            // Each group registration ties an EventGroupIdentifiers value to a key looked up in
            // Localization.Helper.LocalizationSource.
            LocalizationRegister.EventGroups.Register(EventGroupIdentifiers.HighTemperature, "EVENT_GROUP_ID_HighTemperature", Localization.Helper.LocalizationSource);
            LocalizationRegister.EventGroups.Register(EventGroupIdentifiers.MainsLost, "EVENT_GROUP_ID_MainsLost",
                Localization.Helper.LocalizationSource);

            LocalizationRegister.EventGroups.Register(EventGroupIdentifiers.AES3Lost, "EVENT_GROUP_ID_AES3Lost",
                Localization.Helper.LocalizationSource);

            LocalizationRegister.EventGroups.Register(EventGroupIdentifiers.Protection, "EVENT_GROUP_ID_Protection",
                Localization.Helper.LocalizationSource);

            // The ImpedanceOutOfRange group is registered under the shorter key
            // EVENT_GROUP_ID_Impedance, so the key name does not follow the identifier name.
            LocalizationRegister.EventGroups.Register(EventGroupIdentifiers.ImpedanceOutOfRange, "EVENT_GROUP_ID_Impedance",
                Localization.Helper.LocalizationSource);


            LocalizationRegister.Events.Register("{D3711B1D-B169-49C9-873B-638496A5BD4F}",
                "EVENT_ID_GlobalHighTemperature", Localization.Helper.LocalizationSource);

            LocalizationRegister.Events.Register("{4E19620D-6072-4ac2-9F5C-7880B2305B5C}",
                "EVENT_ID_HighTemperature", Localization.Helper.LocalizationSource);


            LocalizationRegister.Events.Register("{5A944A4B-26FF-4e59-BC7B-1385B3C13723}", "EVENT_ID_MainsLost",
                Localization.Helper.LocalizationSource);

            LocalizationRegister.Events.Register("{DEF59820-56E9-446E-A7DB-27C49C34DF79}",
                "EVENT_ID_AES3Lost", Localization.Helper.LocalizationSource);


            // This id and the next one both map to EVENT_ID_Protection; they belong to the channel
            // 1 and channel 2 protection definitions, so both channels show the same text.
            LocalizationRegister.Events.Register("{13C014FF-D7B8-4030-9407-7A2670D58941}", "EVENT_ID_Protection",
                Localization.Helper.LocalizationSource);


            LocalizationRegister.Events.Register("{C6B75116-6299-44ac-92E7-A08FB4CBD853}",
                "EVENT_ID_Protection", Localization.Helper.LocalizationSource);


            // As with protection, the channel 1 and channel 2 impedance ids here and below share
            // the key EVENT_ID_Impedance.
            LocalizationRegister.Events.Register("{D984B223-87E5-402e-9565-F17A68C8602F}",
                "EVENT_ID_Impedance", Localization.Helper.LocalizationSource);

            LocalizationRegister.Events.Register("{E5781742-4703-4c06-8940-224F0DF73AEB}",
                "EVENT_ID_Impedance", Localization.Helper.LocalizationSource);


            LocalizationRegister.Events.Register("{93B816CF-6C37-42E8-A9E1-7046BB4E97EC}",
                "EVENT_ID_HighTemperatureNotification", Localization.Helper.LocalizationSource);
        }


        /// <summary>
        /// Rebuilds the shared definition list. Each definition pairs an id string, a group and a
        /// new condition instance, and every condition gets a 10 second noWarmUpInterval and a 5
        /// second minimumLiveInterval.
        /// </summary>
        protected override void OnConfigurationLoaded() {
            // Without the Clear, a second configuration load would append a second copy of every
            // definition to the shared list.
            m_EventDefinitions.Clear();
            // The id string must match the one registered in OnActivate, or this definition has no
            // localization key.
            m_EventDefinitions.Add(new EventDefinition("{DEF59820-56E9-446E-A7DB-27C49C34DF79}",
                EventGroupIdentifiers.AES3Lost,
                new AES3EventCondition(TimeSpan.FromSeconds(10.0), TimeSpan.FromSeconds(5.0))));

            m_EventDefinitions.Add(new EventDefinition("{4E19620D-6072-4ac2-9F5C-7880B2305B5C}",
                EventGroupIdentifiers.HighTemperature,
                new HighTemperature(TimeSpan.FromSeconds(10.0), TimeSpan.FromSeconds(5.0))));

            // ProtectionCh1 and ProtectionCh2 are separate definitions in the same Protection
            // group; they differ only in which matching component they read.
            m_EventDefinitions.Add(new EventDefinition("{13C014FF-D7B8-4030-9407-7A2670D58941}",
                EventGroupIdentifiers.Protection,
                new ProtectionCh1(TimeSpan.FromSeconds(10.0), TimeSpan.FromSeconds(5.0))));

            m_EventDefinitions.Add(new EventDefinition("{C6B75116-6299-44ac-92E7-A08FB4CBD853}",
                EventGroupIdentifiers.Protection,
                new ProtectionCh2(TimeSpan.FromSeconds(10.0), TimeSpan.FromSeconds(5.0))));

            // The two impedance definitions, like the protection pair, share one group and differ
            // by channel.
            m_EventDefinitions.Add(new EventDefinition("{D984B223-87E5-402e-9565-F17A68C8602F}",
                EventGroupIdentifiers.ImpedanceOutOfRange,
                new ImpedanceOutOfRangeCh1(TimeSpan.FromSeconds(10.0), TimeSpan.FromSeconds(5.0))));

            m_EventDefinitions.Add(new EventDefinition("{E5781742-4703-4c06-8940-224F0DF73AEB}",
                EventGroupIdentifiers.ImpedanceOutOfRange,
                new ImpedanceOutOfRangeCh2(TimeSpan.FromSeconds(10.0), TimeSpan.FromSeconds(5.0))));
        }


        /// <summary>
        /// A list of EventDeclarationBase items that serializes itself as an Items element with one
        /// Item per entry. Each Item carries the entry's assembly-qualified type name in a Type
        /// attribute, so ReadXml can pick the right serializer for each concrete subclass.
        /// </summary>
        public class EventDeclarationCollection : List<EventDeclarationBase>, System.Xml.Serialization.IXmlSerializable {

            /// <summary>
            /// Returns no schema, so any schema information comes only from what ReadXml and
            /// WriteXml produce.
            /// </summary>
            public System.Xml.Schema.XmlSchema GetSchema() {
                return null;
            }


            /// <summary>
            /// Walks the reader node by node until it meets the Items wrapper, then deserializes
            /// each non-empty Item into a declaration. It returns after reading past the closing
            /// Items tag, or past an empty Items element.
            /// </summary>
            public void ReadXml(System.Xml.XmlReader reader) {
                // The collection is emptied first, so after reading it holds only the items from
                // this XML.
                Clear();

                // Set once the Items start tag is seen. Item elements met before it are not read.
                var itemsTag = false;

                do {
                    switch (reader.NodeType) {
                        // The Items start element only turns on item reading; the loop's Read then
                        // moves into its children.
                        case System.Xml.XmlNodeType.Element when reader.Name.Equals("Items"): {
                            itemsTag = true;

                            // An empty Items element has no children or end tag of its own. The
                            // reader is moved past it and past the enclosing end tag, and the
                            // collection is left empty.
                            if (reader.IsEmptyElement) {
                                ReadPastWrapper(reader);
                                return;
                            }

                            break;
                        }
                        // Empty Item elements fall through every case and are skipped, so an Item
                        // with no content adds nothing to the list.
                        case System.Xml.XmlNodeType.Element when reader.Name.Equals("Item") && itemsTag && !reader.IsEmptyElement: {
                            // The second argument makes Type.GetType throw when the name in the
                            // Type attribute cannot be resolved. An unknown type therefore stops
                            // the read instead of being skipped.
                            var type =
                                Type.GetType(reader["Type"], true);

                            // The resolved type must derive from EventDeclarationBase, because the
                            // result is cast to that type and added to the list.
                            if (!typeof(EventDeclarationBase).IsAssignableFrom(type)) {
                                throw new InvalidCastException(
                                    $"Type '{type.AssemblyQualifiedName}' is not an {nameof(EventDeclarationBase)}.");
                            }

                            // Moves off the Item start tag to its first child, which holds the
                            // serialized declaration element that WriteXml wrote.
                            reader.Read();
                            reader.MoveToElement();

                            // The serializer for the resolved runtime type comes from
                            // XmlSerializerCache.Default and reads the nested declaration element.
                            var declaration = (EventDeclarationBase)XmlSerializerCache.Default.GetSerializer(type).Deserialize(reader);
                            Add(declaration);
                            break;
                        }
                        // Reading past the closing Items tag and the enclosing element's end tag
                        // lets the caller go on with whatever follows it.
                        case System.Xml.XmlNodeType.EndElement when reader.Name.Equals("Items"):
                            itemsTag = false;
                            ReadPastWrapper(reader);

                            return;
                    }
                } while (reader.Read());
            }

            /// <summary>
            /// Reads one node past the current one, skips to the next content node, and consumes it
            /// if it is an end tag. Callers use it to step out of the enclosing element in one
            /// move.
            /// </summary>
            private static void ReadPastWrapper(System.Xml.XmlReader reader) {
                reader.Read();
                reader.MoveToContent();

                // When the next content is not an end tag it is left in place for the caller.
                if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                    reader.ReadEndElement();
                }
            }



            /// <summary>
            /// Writes the mirror image of what ReadXml expects: an Items element holding one Item
            /// per entry, each wrapping that entry's serialized form.
            /// </summary>
            public void WriteXml(System.Xml.XmlWriter writer) {
                writer.WriteStartElement("Items");

                foreach (var declaration in this) {
                    writer.WriteStartElement("Item");
                    // The assembly-qualified name, not the declared element type, is written so
                    // that ReadXml can rebuild the exact subclass.
                    writer.WriteAttributeString("Type", declaration.GetType().AssemblyQualifiedName);

                    // The serializer for each entry's own runtime type writes the declaration
                    // element inside Item.
                    XmlSerializerCache.Default.GetSerializer(declaration.GetType()).Serialize(writer, declaration);
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            }
        }


        /// <summary>
        /// Applies only to KAmplifier targets. It watches the main input routing, the AES3 routing,
        /// and signal presence on the rear, stream 1 and stream 2 AES3 streams. The event is
        /// active, with Danger severity, when the routed source reports no signal.
        /// </summary>
        class AES3EventCondition : SingleValueMultiObservableCondition {
            public AES3EventCondition(TimeSpan noWarmUpInterval, TimeSpan minimumLiveInterval) :
                base(target => target is Audio.Models.KSeries.KAmplifier, true,
                    new TryExtract<INotifyPropertyChanged>[5] {
                        (object target, out INotifyPropertyChanged observable) => {
                            // Index 0 is the amplifier's own input routing. It is read through
                            // IEditableComponent<InputRouting>.EditableState and re-read when
                            // EditableState changes.
                            observable = ((Audio.Models.KSeries.KAmplifier) target).InputRouting;
                            return true;
                        },
                        (object target, out INotifyPropertyChanged observable) => {
                            // Index 1 is the AES3 source selection on KAESOP, also read from
                            // EditableState.
                            observable = ((Audio.Models.KSeries.KAmplifier) target).KAESOP.InputRouting;
                            return true;
                        },
                        (object target, out INotifyPropertyChanged observable) => {
                            // Indexes 2 to 4 are the rear, stream 1 and stream 2 signal-presence
                            // components. Each is read as a bool from RemoteState.
                            observable = ((Audio.Models.KSeries.KAmplifier) target).KAESOP.AES3StreamRear.SignalPresence;
                            return true;
                        },
                        (object target, out INotifyPropertyChanged observable) => {
                            observable = ((Audio.Models.KSeries.KAmplifier) target).KAESOP.AES3Stream1.SignalPresence;
                            return true;
                        },
                        (object target, out INotifyPropertyChanged observable) => {
                            observable = ((Audio.Models.KSeries.KAmplifier) target).KAESOP.AES3Stream2.SignalPresence;
                            return true;
                        }
                    },
                    new Func<object, INotifyPropertyChanged, string, bool>[5] {
                        (target, observable, propertyName) =>
                            propertyName.Equals("EditableState"),
                        (target, observable, propertyName) =>
                            propertyName.Equals("EditableState"),
                        (target, observable, propertyName) =>
                            propertyName.Equals("RemoteState"),
                        (target, observable, propertyName) =>
                            propertyName.Equals("RemoteState"),
                        (target, observable, propertyName) =>
                            propertyName.Equals("RemoteState")
                    },
                    new Extract<INotifyPropertyChanged, object>[5] {
                        observable => ((IEditableComponent<InputRouting>) observable).EditableState,
                        observable =>
                            ((IEditableComponent<Audio.Common.KAESOP.AES3InputRouting>) observable).EditableState,
                        observable => ((IRemoteComponent<bool>) observable).RemoteState,
                        observable => ((IRemoteComponent<bool>) observable).RemoteState,
                        observable => ((IRemoteComponent<bool>) observable).RemoteState
                    },
                    snapshot => {
                        // values[0] and values[1] are the two routings, and values[2], values[3]
                        // and values[4] are the rear, stream 1 and stream 2 presence flags.
                        var values = snapshot.Values;
                        var routing = (InputRouting) values[0];
                        // Starts as true, so any routing not matched below counts as having a
                        // signal and leaves the event inactive.
                        var hasSignal = true;

                        // Picks the presence flag for the selected source. For example,
                        // AES3Routing with Stream2 reads values[4]; if that is false, hasSignal is
                        // false.
                        switch (routing) {
                            // InputOnInputRouting reads values[2], the rear stream presence flag.
                            case InputRouting.InputOnInputRouting:
                                hasSignal = (bool) values[2];

                                break;
                            case InputRouting.AES3Routing when (Audio.Common.KAESOP.AES3InputRouting) values[1] == Audio.Common.KAESOP.AES3InputRouting.Rear:
                                hasSignal = (bool) values[2];

                                break;
                            case InputRouting.AES3Routing when (Audio.Common.KAESOP.AES3InputRouting) values[1] == Audio.Common.KAESOP.AES3InputRouting.Stream1:
                                hasSignal = (bool) values[3];

                                break;
                            case InputRouting.AES3Routing when (Audio.Common.KAESOP.AES3InputRouting) values[1] == Audio.Common.KAESOP.AES3InputRouting.Stream2:
                                hasSignal = (bool) values[4];

                                break;
                        }

                        // Active exactly when the chosen flag is false. Severity is always Danger,
                        // whether active or not.
                        return new SingleValueMultiObservableEvaluation(snapshot, !hasSignal, Severity.Danger);
                    }, noWarmUpInterval, minimumLiveInterval) { }
        }

        /// <summary>
        /// Applies to any target that is both an IEntity and an IComponentContainer. It reads mains
        /// presence and two RemoteableEntity flags, and keeps a latch in snapshot.Token.State.
        /// </summary>
        class MainsLost : SingleValueMultiObservableCondition {
            public MainsLost(TimeSpan noWarmUpInterval, TimeSpan minimumLiveInterval) :
                base(
                    target => target is IEntity && target is IComponentContainer, true,
                    new[] {
                        (TryExtract<INotifyPropertyChanged>) ((object target,
                            out INotifyPropertyChanged observable) => {
                            // Finds the first bool remote component whose descriptor is the
                            // MainsPresenceStateDescriptor instance, compared by reference.
                            // Returns false when the container has none.
                            var mainsPresenceStateComponent = ((IComponentContainer) target)
                                .FindComponents<IRemoteComponent<bool>>(c =>
                                    ReferenceEquals(
                                        ((IComponent<bool>) c).StateDetails.Descriptor,
                                        Audio.Models.Components.Descriptors.MainsPresenceStateDescriptor.Instance))
                                .FirstOrDefault();

                            observable = mainsPresenceStateComponent;

                            return observable != null;
                        }),
                        (TryExtract<INotifyPropertyChanged>) ((object target,
                            out INotifyPropertyChanged observable) => {
                            // Indexes 1 and 2 both observe the target as a RemoteableEntity, one
                            // for IsLinked and one for IsLinkActive. Both return false when the
                            // target is not one.
                            observable = target as RemoteableEntity;

                            return observable != null;
                        }),
                        (TryExtract<INotifyPropertyChanged>) ((object target,
                            out INotifyPropertyChanged observable) => {
                            observable = target as RemoteableEntity;

                            return observable != null;
                        })
                    },
                    new Func<object, INotifyPropertyChanged, string, bool>[3] {
                        (target, observable, propertyName) =>
                            propertyName.Equals("RemoteState"),
                        (target, observable, propertyName) =>
                            propertyName.Equals("IsLinked"),
                        (target, observable, propertyName) =>
                            propertyName.Equals("IsLinkActive")

                    },
                    new Extract<INotifyPropertyChanged, object>[3] {
                        observable => ((IRemoteComponent<bool>) observable).RemoteState,
                        observable => ((RemoteableEntity) observable).IsLinked,
                        observable => ((RemoteableEntity) observable).IsLinkActive
                    },
                    snapshot => {
                        // values[0] is mains presence, so isLost is its negation. The variable
                        // isRemoteable holds IsLinked and isLinked holds IsLinkActive.
                        var isLost = !(bool) snapshot.Values[0];
                        var isRemoteable = (bool) snapshot.Values[1];
                        var isLinked = (bool) snapshot.Values[2];
                        // isActive is read from the token's State before this evaluation may set
                        // it. It is true only if an earlier evaluation set State to true.
                        var isActive = snapshot.Token.State is bool active && active;
                        var wasActive = snapshot.Token.IsActive;

                        // Sets the latch once both flags are true. Nothing here clears it again,
                        // so it stays set for later evaluations.
                        if (isRemoteable && isLinked) {
                            snapshot.Token.State = true;
                        }

                        // With IsLinked true, the event is active only if the latch was already
                        // set and mains is lost. Severity is Warning whenever mains is lost, even
                        // on the first linked evaluation, when the latch was still unset. With
                        // IsLinked false, the previous active state and its matching severity are
                        // kept.
                        return isRemoteable
                            ? new SingleValueMultiObservableEvaluation(snapshot, isActive && isLost,
                                isLost ? Severity.Warning : Severity.None)
                            : new SingleValueMultiObservableEvaluation(snapshot, wasActive,
                                wasActive ? Severity.Warning : Severity.None);
                    }, noWarmUpInterval, minimumLiveInterval) { }
        }

        /// <summary>
        /// Applies to entities that are component containers. It compares module temperature
        /// against two constant limits, activating above 70 and staying active until the reading
        /// drops below 65, but only while the entity is linked.
        /// </summary>
        class HighTemperature : SingleValueMultiObservableCondition {
            public HighTemperature(TimeSpan noWarmUpInterval, TimeSpan minimumLiveInterval) : base(
                target => target is IEntity && target is IComponentContainer, true,
                new[] {
                    (TryExtract<INotifyPropertyChanged>) ((object target,
                        out INotifyPropertyChanged observable) => {
                        // Finds the first double remote component whose descriptor is
                        // ModuleTemperatureStateDescriptor.Instance, compared by reference; a
                        // target without one fails extraction.
                        var tempertatureComponent = ((IComponentContainer) target)
                            .FindComponents<IRemoteComponent<double>>(c =>
                                ReferenceEquals(((IComponent<double>) c).StateDetails.Descriptor,
                                    Audio.Models.Components.Descriptors.ModuleTemperatureStateDescriptor.Instance))
                            .FirstOrDefault();

                        observable = tempertatureComponent;

                        return observable != null;
                    }),
                    (TryExtract<INotifyPropertyChanged>) ((object target,
                        out INotifyPropertyChanged observable) => {
                        // Indexes 1 and 2 use the RemoteableEntity only as a carrier. Their
                        // triggers return false for every property name, and their values are the
                        // constants 70.0 and 65.0.
                        observable = target as RemoteableEntity;

                        return observable != null;
                    }),
                    (TryExtract<INotifyPropertyChanged>) ((object target,
                        out INotifyPropertyChanged observable) => {
                        observable = target as RemoteableEntity;

                        return observable != null;
                    }),
                    (TryExtract<INotifyPropertyChanged>) ((object target,
                        out INotifyPropertyChanged observable) => {
                        // Index 3 reads IsLinked from the same entity and is the only entity value
                        // whose change counts as relevant.
                        observable = target as RemoteableEntity;

                        return observable != null;
                    })
                },
                new Func<object, INotifyPropertyChanged, string, bool>[4] {
                    (target, observable, propertyName) =>
                        propertyName.Equals("RemoteState"),
                    (target, observable, propertyName) =>
                        false,
                    (target, observable, propertyName) =>
                        false,
                    (target, observable, propertyName) =>
                        propertyName.Equals("IsLinked")
                },
                new Extract<INotifyPropertyChanged, object>[4] {
                    observable => ((IRemoteComponent<double>) observable).RemoteState,
                    observable => 70.0,
                    observable => 65.0,
                    observable => ((RemoteableEntity) observable).IsLinked
                },
                snapshot => {
                    // values[1] (70.0) is the turn-on limit and values[2] (65.0) is the hold
                    // limit, in spite of the variable names.
                    var details = (double) snapshot.Values[0];
                    var lowHistoryLimit = (double) snapshot.Values[1];
                    var highHistoryLimit = (double) snapshot.Values[2];
                    var isLinked = (bool) snapshot.Values[3];
                    var wasActive = snapshot.Token.IsActive;

                    if (isLinked) {
                        // Gives the temperature hysteresis. While inactive, the reading must
                        // exceed 70: 70.0 stays off, 70.5 turns on. Once active, it stays on while
                        // the reading is at least 65: 66 stays on, 64.9 turns off.
                        var isActive = wasActive ? details >= highHistoryLimit : details > lowHistoryLimit;

                        return new SingleValueMultiObservableEvaluation(snapshot, isActive,
                            isActive ? Severity.Warning : Severity.None);
                    }

                    // When not linked, the previous active state and its severity are carried over
                    // unchanged.
                    return new SingleValueMultiObservableEvaluation(snapshot, wasActive,
                        wasActive ? Severity.Warning : Severity.None);
                }, noWarmUpInterval, minimumLiveInterval) { }
        }

        /// <summary>
        /// Applies to KAmplifier targets and uses the first ProtectionType remote component
        /// matching ProtectionStateDescriptor.Instance. The event is active with Danger severity
        /// when that component reports any protection other than NoProtection.
        /// </summary>
        class ProtectionCh1 : SingleValueMultiObservableCondition {
            public ProtectionCh1(TimeSpan noWarmUpInterval, TimeSpan minimumLiveInterval) : base(
                target => target is Audio.Models.KSeries.KAmplifier, true,
                new TryExtract<INotifyPropertyChanged>[2] {
                    (object target, out INotifyPropertyChanged observable) => {
                        // Index 0 finds the component and then observes its Container instead,
                        // which must implement INotifyPropertyChanged. Extraction fails if either
                        // is missing.
                        var protectionStateComponent = ((IComponentContainer) target)
                            .FindComponents<IRemoteComponent<ProtectionType>>(c =>
                                ReferenceEquals(((IComponent<ProtectionType>) c).StateDetails.Descriptor,
                                    Audio.Models.Components.Descriptors.ProtectionStateDescriptor.Instance))
                            .FirstOrDefault();

                        observable = protectionStateComponent;

                        if (observable == null) {
                            return false;
                        }

                        // The container is later cast to Channel, and its value is GlobalIndex +
                        // 1. Its trigger returns false for every property name, so changes on it
                        // are not marked as relevant.
                        observable = protectionStateComponent.Container as INotifyPropertyChanged;

                        return observable != null;
                    },
                    (object target, out INotifyPropertyChanged observable) => {
                        // Index 1 is the same first matching component itself, whose RemoteState
                        // changes drive the evaluation.
                        var protectionStateComponent = ((IComponentContainer) target)
                            .FindComponents<IRemoteComponent<ProtectionType>>(c =>
                                ReferenceEquals(((IComponent<ProtectionType>) c).StateDetails.Descriptor,
                                    Audio.Models.Components.Descriptors.ProtectionStateDescriptor.Instance))
                            .FirstOrDefault();

                        observable = protectionStateComponent;

                        return observable != null;
                    }
                },
                new Func<object, INotifyPropertyChanged, string, bool>[2] {
                    (target, observable, propertyName) => false,
                    (target, observable, propertyName) => propertyName.Equals("RemoteState")
                },
                new Extract<INotifyPropertyChanged, object>[2] {
                    observable => ((Channel) observable).GlobalIndex + 1,
                    observable => ((IRemoteComponent<ProtectionType>) observable).RemoteState
                },
                snapshot => {
                    // Only values[1] decides the outcome; the channel number in values[0] is
                    // carried in the snapshot but not read here.
                    var i = (ProtectionType) snapshot.Values[1];
                    var isActive = i != ProtectionType.NoProtection;

                    return new SingleValueMultiObservableEvaluation(snapshot, isActive,
                        isActive ? Severity.Danger : Severity.None);
                }, noWarmUpInterval, minimumLiveInterval) { }
        }

        /// <summary>
        /// Same as ProtectionCh1, except that every lookup takes the last matching protection
        /// component. With two matching components, channel 1 reads the first and channel 2 reads
        /// the second.
        /// </summary>
        class ProtectionCh2 : SingleValueMultiObservableCondition {
            public ProtectionCh2(TimeSpan noWarmUpInterval, TimeSpan minimumLiveInterval) : base(
                target => target is Audio.Models.KSeries.KAmplifier, true,
                new TryExtract<INotifyPropertyChanged>[2] {
                    (object target, out INotifyPropertyChanged observable) => {
                        // LastOrDefault is what ties this condition to the other channel. With a
                        // single matching component, both conditions watch the same one.
                        var protectionStateComponent = ((IComponentContainer) target)
                            .FindComponents<IRemoteComponent<ProtectionType>>(c =>
                                ReferenceEquals(((IComponent<ProtectionType>) c).StateDetails.Descriptor,
                                    Audio.Models.Components.Descriptors.ProtectionStateDescriptor.Instance))
                            .LastOrDefault();

                        observable = protectionStateComponent;

                        if (observable == null) {
                            return false;
                        }

                        observable = protectionStateComponent.Container as INotifyPropertyChanged;

                        return observable != null;
                    },
                    (object target, out INotifyPropertyChanged observable) => {
                        var protectionStateComponent = ((IComponentContainer) target)
                            .FindComponents<IRemoteComponent<ProtectionType>>(c =>
                                ReferenceEquals(((IComponent<ProtectionType>) c).StateDetails.Descriptor,
                                    Audio.Models.Components.Descriptors.ProtectionStateDescriptor.Instance))
                            .LastOrDefault();

                        observable = protectionStateComponent;

                        return observable != null;
                    }
                },
                new Func<object, INotifyPropertyChanged, string, bool>[2] {
                    (target, observable, propertyName) => false,
                    (target, observable, propertyName) => propertyName.Equals("RemoteState")
                },
                new Extract<INotifyPropertyChanged, object>[2] {
                    observable => ((Channel) observable).GlobalIndex + 1,
                    observable => ((IRemoteComponent<ProtectionType>) observable).RemoteState
                },
                snapshot => {
                    // Active for any value other than NoProtection, so every protection kind gives
                    // Danger.
                    var i = (ProtectionType) snapshot.Values[1];
                    var isActive = i != ProtectionType.NoProtection;

                    return new SingleValueMultiObservableEvaluation(snapshot, isActive,
                        isActive ? Severity.Danger : Severity.None);
                }, noWarmUpInterval, minimumLiveInterval) { }
        }

        /// <summary>
        /// Applies to KAmplifier targets. It compares the first measured load impedance against a
        /// band of plus or minus 20 percent around the first reference load impedance, applied only
        /// to references below 30. The event is a Warning when the entity is linked, not computing,
        /// and the measurement falls outside that band.
        /// </summary>
        class ImpedanceOutOfRangeCh1 : SingleValueMultiObservableCondition {
            public ImpedanceOutOfRangeCh1(TimeSpan noWarmUpInterval, TimeSpan minimumLiveInterval) : base(
                target => target is Audio.Models.KSeries.KAmplifier, true,
                new TryExtract<INotifyPropertyChanged>[6] {
                    (object target, out INotifyPropertyChanged observable) => {
                        // Index 0 observes the container of the first load impedance component and
                        // yields the channel number, GlobalIndex + 1, through a Channel cast. Its
                        // trigger returns false for every property name.
                        var measuredLoadImpedanceComponent = ((IComponentContainer) target)
                            .FindComponents<IRemoteComponent<double>>(c =>
                                ReferenceEquals(((IComponent<double>) c).StateDetails.Descriptor,
                                    Audio.Models.Components.Descriptors.LoadImpedanceStateDescriptor.Instance))
                            .FirstOrDefault();

                        observable = measuredLoadImpedanceComponent;

                        if (observable == null) {
                            return false;
                        }

                        observable = measuredLoadImpedanceComponent.Container as INotifyPropertyChanged;

                        return observable != null;
                    },
                    (object target, out INotifyPropertyChanged observable) => {
                        // Index 1 is the measured impedance itself, read from RemoteState.
                        var measuredLoadImpedanceComponent = ((IComponentContainer) target)
                            .FindComponents<IRemoteComponent<double>>(c =>
                                ReferenceEquals(((IComponent<double>) c).StateDetails.Descriptor,
                                    Audio.Models.Components.Descriptors.LoadImpedanceStateDescriptor.Instance))
                            .FirstOrDefault();

                        observable = measuredLoadImpedanceComponent;

                        return observable != null;
                    },
                    (object target, out INotifyPropertyChanged observable) => {
                        // Indexes 2 and 3 both observe the first reference load impedance computed
                        // component. Only index 2 reacts, on ComputedState, while index 3 supplies
                        // the upper bound from the same object.
                        var referenceLoadImpedanceComponent = ((IComponentContainer) target)
                            .FindComponents<IComputedComponent<double>>(c =>
                                ReferenceEquals(((IComponent<double>) c).StateDetails.Descriptor,
                                    Audio.Components.Descriptors.ReferenceLoadImpedanceStateDescriptor.Instance))
                            .FirstOrDefault();

                        observable = referenceLoadImpedanceComponent;

                        return observable != null;
                    },
                    (object target, out INotifyPropertyChanged observable) => {
                        var referenceLoadImpedanceComponent = ((IComponentContainer) target)
                            .FindComponents<IComputedComponent<double>>(c =>
                                ReferenceEquals(((IComponent<double>) c).StateDetails.Descriptor,
                                    Audio.Components.Descriptors.ReferenceLoadImpedanceStateDescriptor.Instance))
                            .FirstOrDefault();

                        observable = referenceLoadImpedanceComponent;

                        return observable != null;
                    },
                    (object target, out INotifyPropertyChanged observable) => {
                        // Index 4 reads IsLinked from the target as a RemoteableEntity.
                        observable = target as RemoteableEntity;

                        return observable != null;
                    },
                    (object target, out INotifyPropertyChanged observable) => {
                        // Index 5 observes the same reference component again, this time for
                        // IsComputing, so a recalculation in progress also triggers evaluation.
                        var referenceLoadImpedanceComponent = ((IComponentContainer) target)
                            .FindComponents<IComputedComponent<double>>(c =>
                                ReferenceEquals(((IComponent<double>) c).StateDetails.Descriptor,
                                    Audio.Components.Descriptors.ReferenceLoadImpedanceStateDescriptor.Instance))
                            .FirstOrDefault();

                        observable = referenceLoadImpedanceComponent;

                        return observable != null;
                    }
                },
                new Func<object, INotifyPropertyChanged, string, bool>[6] {
                    (target, observable, propertyName) =>
                        false,
                    (target, observable, propertyName) =>
                        propertyName.Equals("RemoteState"),
                    (target, observable, propertyName) =>
                        propertyName.Equals("ComputedState"),
                    (target, observable, propertyName) =>
                        false,
                    (target, observable, propertyName) =>
                        propertyName.Equals("IsLinked"),
                    (target, observable, propertyName) =>
                        propertyName.Equals("IsComputing")
                },
                new Extract<INotifyPropertyChanged, object>[6] {
                    observable => ((Channel) observable).GlobalIndex + 1,
                    observable => ((IRemoteComponent<double>) observable).RemoteState,
                    observable => {
                        // Lower bound: for references under 30 it is 80 percent rounded to two
                        // places, so 8.0 gives 6.4; from 30 up it is the reference itself.
                        var f = ((IComputedComponent<double>) observable).ComputedState;

                        return f < 30.0 ? Math.Round(f - (f * 0.2), 2) : f;
                    },
                    observable => {
                        // Upper bound: for references under 30 it is 120 percent rounded to two
                        // places, so 8.0 gives 9.6; 30 or more passes through unchanged.
                        var f = ((IComputedComponent<double>) observable).ComputedState;

                        return f < 30.0 ? Math.Round(f + (f * 0.2), 2) : f;
                    },
                    observable => ((RemoteableEntity) observable).IsLinked,
                    observable => ((IComputedComponent) observable).IsComputing
                },
                snapshot => {
                    // Indexes 1 to 5 are measurement, lower bound, upper bound, IsLinked and
                    // IsComputing; index 0, the channel number, is not read.
                    var details = (double) snapshot.Values[1];
                    var minimumHistory = (double) snapshot.Values[2];
                    var maximumHistory = (double) snapshot.Values[3];
                    var isLinked = (bool) snapshot.Values[4];
                    var isComputing = (bool) snapshot.Values[5];
                    var isActive = snapshot.Token.IsActive;

                    if (isLinked) {
                        // isExceeded is true in the cases that keep the event off. Example with
                        // reference 8.0 (band 6.4 to 9.6): a measurement of 12.0 makes it false,
                        // so the event is active. A measurement of 9.0, any value of 30 or more,
                        // or a reference of 30 or more (both bounds then at least 30) makes it
                        // true.
                        var isExceeded = isComputing || (details >= 30.0) || (minimumHistory >= 30.0) ||
                                         (maximumHistory >= 30.0) ||
                                         ((details >= minimumHistory) && (details <= maximumHistory));

                        // The active flag and the severity both come from the negation of
                        // isExceeded: Warning when active, None otherwise.
                        return new SingleValueMultiObservableEvaluation(snapshot, !isExceeded,
                            isExceeded ? Severity.None : Severity.Warning);
                    }

                    // When not linked, the previous active state and its severity are kept, as in
                    // the other linked conditions.
                    return new SingleValueMultiObservableEvaluation(snapshot, isActive,
                        isActive ? Severity.Warning : Severity.None);
                }, noWarmUpInterval, minimumLiveInterval) { }
        }

        /// <summary>
        /// Same as ImpedanceOutOfRangeCh1, except that every lookup takes the last matching
        /// measured and reference component, so with two of each it follows the second channel.
        /// </summary>
        class ImpedanceOutOfRangeCh2 : SingleValueMultiObservableCondition {
            public ImpedanceOutOfRangeCh2(TimeSpan noWarmUpInterval, TimeSpan minimumLiveInterval) : base(
                target => target is Audio.Models.KSeries.KAmplifier, true,
                new TryExtract<INotifyPropertyChanged>[6] {
                    (object target, out INotifyPropertyChanged observable) => {
                        // LastOrDefault here and in each lookup below keeps all six observables on
                        // the same, last-found, channel.
                        var measuredLoadImpedanceComponent = ((IComponentContainer) target)
                            .FindComponents<IRemoteComponent<double>>(c =>
                                ReferenceEquals(((IComponent<double>) c).StateDetails.Descriptor,
                                    Audio.Models.Components.Descriptors.LoadImpedanceStateDescriptor.Instance))
                            .LastOrDefault();

                        observable = measuredLoadImpedanceComponent;

                        if (observable == null) {
                            return false;
                        }

                        observable = measuredLoadImpedanceComponent.Container as INotifyPropertyChanged;

                        return observable != null;
                    },
                    (object target, out INotifyPropertyChanged observable) => {
                        var measuredLoadImpedanceComponent = ((IComponentContainer) target)
                            .FindComponents<IRemoteComponent<double>>(c =>
                                ReferenceEquals(((IComponent<double>) c).StateDetails.Descriptor,
                                    Audio.Models.Components.Descriptors.LoadImpedanceStateDescriptor.Instance))
                            .LastOrDefault();

                        observable = measuredLoadImpedanceComponent;

                        return observable != null;
                    },
                    (object target, out INotifyPropertyChanged observable) => {
                        var referenceLoadImpedanceComponent = ((IComponentContainer) target)
                            .FindComponents<IComputedComponent<double>>(c =>
                                ReferenceEquals(((IComponent<double>) c).StateDetails.Descriptor,
                                    Audio.Components.Descriptors.ReferenceLoadImpedanceStateDescriptor.Instance))
                            .LastOrDefault();

                        observable = referenceLoadImpedanceComponent;

                        return observable != null;
                    },
                    (object target, out INotifyPropertyChanged observable) => {
                        var referenceLoadImpedanceComponent = ((IComponentContainer) target)
                            .FindComponents<IComputedComponent<double>>(c =>
                                ReferenceEquals(((IComponent<double>) c).StateDetails.Descriptor,
                                    Audio.Components.Descriptors.ReferenceLoadImpedanceStateDescriptor.Instance))
                            .LastOrDefault();

                        observable = referenceLoadImpedanceComponent;

                        return observable != null;
                    },
                    (object target, out INotifyPropertyChanged observable) => {
                        observable = target as RemoteableEntity;

                        return observable != null;
                    },
                    (object target, out INotifyPropertyChanged observable) => {
                        var referenceLoadImpedanceComponent = ((IComponentContainer) target)
                            .FindComponents<IComputedComponent<double>>(c =>
                                ReferenceEquals(((IComponent<double>) c).StateDetails.Descriptor,
                                    Audio.Components.Descriptors.ReferenceLoadImpedanceStateDescriptor.Instance))
                            .LastOrDefault();

                        observable = referenceLoadImpedanceComponent;

                        return observable != null;
                    }
                },
                new Func<object, INotifyPropertyChanged, string, bool>[6] {
                    (target, observable, propertyName) =>
                        false,
                    (target, observable, propertyName) =>
                        propertyName.Equals("RemoteState"),
                    (target, observable, propertyName) =>
                        propertyName.Equals("ComputedState"),
                    (target, observable, propertyName) =>
                        false,
                    (target, observable, propertyName) =>
                        propertyName.Equals("IsLinked"),
                    (target, observable, propertyName) =>
                        propertyName.Equals("IsComputing")
                },
                new Extract<INotifyPropertyChanged, object>[6] {
                    observable => ((Channel) observable).GlobalIndex + 1,
                    observable => ((IRemoteComponent<double>) observable).RemoteState,
                    observable => {
                        // Same band as channel 1: under 30 the bounds are 80 and 120 percent,
                        // rounded to two places. A reference of 4.0 gives 3.2 and 4.8.
                        var f = ((IComputedComponent<double>) observable).ComputedState;

                        return f < 30.0 ? Math.Round(f - (f * 0.2), 2) : f;
                    },
                    observable => {
                        var f = ((IComputedComponent<double>) observable).ComputedState;

                        return f < 30.0 ? Math.Round(f + (f * 0.2), 2) : f;
                    },
                    observable => ((RemoteableEntity) observable).IsLinked,
                    observable => ((IComputedComponent) observable).IsComputing
                },
                snapshot => {
                    var details = (double) snapshot.Values[1];
                    var minimumHistory = (double) snapshot.Values[2];
                    var maximumHistory = (double) snapshot.Values[3];
                    var isLinked = (bool) snapshot.Values[4];
                    var isComputing = (bool) snapshot.Values[5];
                    var isActive = snapshot.Token.IsActive;

                    if (isLinked) {
                        // Same keep-off test as channel 1. With band 3.2 to 4.8, a measurement of
                        // 2.5 activates the event, while 4.0 or a running recalculation keeps it
                        // off.
                        var isExceeded = isComputing || (details >= 30.0) || (minimumHistory >= 30.0) ||
                                         (maximumHistory >= 30.0) ||
                                         ((details >= minimumHistory) && (details <= maximumHistory));

                        return new SingleValueMultiObservableEvaluation(snapshot, !isExceeded,
                            isExceeded ? Severity.None : Severity.Warning);
                    }

                    // Unlinked targets keep their prior state, so a warning raised while linked
                    // persists until the link returns and a new reading clears it.
                    return new SingleValueMultiObservableEvaluation(snapshot, isActive,
                        isActive ? Severity.Warning : Severity.None);
                }, noWarmUpInterval, minimumLiveInterval) { }
        }
    }
}
