/*
 * Supplies the event definitions for Gpo load-impedance, tone-input and tone-output alarms on KDSP
 * amplifiers, and registers localization keys for these and other event groups and events. A
 * static list pairs each event ID with a condition built for channel global index 0 or 1, and
 * GetEventDefinitions hands that list out read-only. Each condition finds the KDSPChannel with its
 * index on an amplifier and watches one alarm component's RemoteState. It captures the channel
 * number, alarm state, measured value and limits. It reports an active warning only when the alarm
 * is set and the amplifier supports IEC60849 and global delay. OnActivate ties every event ID and
 * group used here to a localization key through LocalizationRegister.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Armonia.Common.Events;
using Armonia.Common.Events.Localization;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Interfaces;
using DalroVio.Entities.Windows;
using DalroVio.Events;
using DalroVio.Plugins;
using DalroVio.Audio.Models.Localization;
using DalroVio.Audio.Models.KDSPSeries;

namespace DalroVio.Audio.Models.Plugins
{
    [PluginInformation("9C021E2F-4182-42ED-A72B-5B3C8F4AAFC9", "Gpo events", typeof(EntityModelPlugin), Author = "Alex Rivers", Description = "Gpo events management", Version = "1.1.0.0", LoadPriority = 90, Signature = "0D5DB3A4F83E604A5E627D72F9F954025AF51C51C487D8B7EED207EAD28D91864A250EBD238B39B0A6A0086C0E98EC50C5C16149B80ED2B61A657BC7A96F705D34BB7D5C0C72EC4E3E8ED06636204210ECD96B0F277856BBB2EAED7F258BFCD12868BBA6A93AB587FD33B882D1E8C9FBD77ED9BDD981353685BDBED92BDD7376")]
    public class GpoPlugin: EntityModelPlugin
    {
        /// <summary>
        /// Six definitions: one for each channel global index, 0 and 1, for each of the three
        /// condition types. All six sit in the GpoAlarmOutOfRange group and use 5-second activation
        /// and deactivation delays. The same ID strings are repeated in OnActivate, so an ID
        /// changed here must be changed there too or it loses its localization key.
        /// </summary>
        private static readonly List<EventDefinition> m_EventDefinitions = new List<EventDefinition>
        {
            new EventDefinition("{D3C74570-1A7A-48E3-9AE7-D9A77B10C0E1}",
                                EventGroupIdentifiers.GpoAlarmOutOfRange,
                                new GpoImpedanceEventCondition(0, TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(5))),

            new EventDefinition("{6F0E1081-5E86-4CFF-8FA6-24E9502D78BC}",
                                EventGroupIdentifiers.GpoAlarmOutOfRange,
                                new GpoImpedanceEventCondition(1, TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(5))),

            new EventDefinition("{A20F918A-19D2-4A39-9D21-4BC05BCFD988}",
                                EventGroupIdentifiers.GpoAlarmOutOfRange,
                                new GpoToneInEventCondition(0, TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(5))),

            new EventDefinition("{A0F01D9D-B383-4C50-8634-B3DC623A0234}",
                                EventGroupIdentifiers.GpoAlarmOutOfRange,
                                new GpoToneInEventCondition(1, TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(5))),

            new EventDefinition("{CC1DA122-F617-4333-B863-48E398767738}",
                                EventGroupIdentifiers.GpoAlarmOutOfRange,
                                new GpoToneOutEventCondition(0, TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(5))),

            new EventDefinition("{7783124E-3954-4049-B016-7D14E993A510}",
                                EventGroupIdentifiers.GpoAlarmOutOfRange,
                                new GpoToneOutEventCondition(1, TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(5))),
        };

        /// <summary>
        /// The suppression's justification says this method is looked up by name through
        /// reflection, so renaming it or changing its static signature would break that lookup.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Justification = "Cannot do otherwise because is invoked by name using reflection")]
        public static IEnumerable<EventDefinition> GetEventDefinitions()
        {
            // AsReadOnly wraps the shared static list instead of copying it, so callers can read
            // the definitions but cannot add, remove or replace them through the returned
            // collection.
            return m_EventDefinitions.AsReadOnly();
        }

        /// <summary>
        /// Yields an empty sequence, because this plugin contributes event definitions and
        /// localization keys but no entity models.
        /// </summary>
        public override IEnumerable<IEntityModel> Models
        {
            get { yield break; }
        }

        /// <summary>
        /// Protected, so only this class or a subclass can invoke it; it only forwards the host to
        /// the base.
        /// </summary>
        protected GpoPlugin(IEntityModelPluginHost host): base(host)
        {
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // One localization key serves the group shared by all six definitions in
            // m_EventDefinitions.
            LocalizationRegister.EventGroups.Register(EventGroupIdentifiers.GpoAlarmOutOfRange,
                                                      "EVENT_GROUP_ID_GpoAlarm",
                                                      Helper.LocalizationSource);

            // Each event ID from m_EventDefinitions gets a key here. The two channels of one
            // condition type share a key, so channel 0 and channel 1 events differ only in the
            // values their condition captures, such as the one-based channel number.
            LocalizationRegister.Events.Register("{D3C74570-1A7A-48E3-9AE7-D9A77B10C0E1}",
                                                 "EVENT_ID_GpoImpedance",
                                                 Helper.LocalizationSource);

            LocalizationRegister.Events.Register("{6F0E1081-5E86-4CFF-8FA6-24E9502D78BC}",
                                                 "EVENT_ID_GpoImpedance",
                                                 Helper.LocalizationSource);

            LocalizationRegister.Events.Register("{A20F918A-19D2-4A39-9D21-4BC05BCFD988}",
                                                 "EVENT_ID_GpoToneIn",
                                                 Helper.LocalizationSource);

            LocalizationRegister.Events.Register("{A0F01D9D-B383-4C50-8634-B3DC623A0234}",
                                                 "EVENT_ID_GpoToneIn",
                                                 Helper.LocalizationSource);

            LocalizationRegister.Events.Register("{CC1DA122-F617-4333-B863-48E398767738}",
                                                 "EVENT_ID_GpoToneOut",
                                                 Helper.LocalizationSource);

            LocalizationRegister.Events.Register("{7783124E-3954-4049-B016-7D14E993A510}",
                                                 "EVENT_ID_GpoToneOut",
                                                 Helper.LocalizationSource);
            // Register custom eventgroup
            LocalizationRegister.EventGroups.Register(EventGroupIdentifiers.HwFault,
                                                      "EVENT_GROUP_HW_FAULT",
                                                      Helper.LocalizationSource);

            // From here on, the IDs have no entry in m_EventDefinitions; this method gives them
            // localization keys, and nothing in this file builds conditions for them.
            LocalizationRegister.Events.Register("{92FD62AB-5C4A-47EF-A02C-64DDD7BDB927}",
                                                 "EVENT_ID_HwFault",
                                                 Helper.LocalizationSource);

            LocalizationRegister.Events.Register("{5B5A1DFF-0011-4CD2-8999-F2DAFF48A341}",
                                                 "EVENT_ID_HwFaultOnChannel",
                                                 Helper.LocalizationSource);
            LocalizationRegister.Events.Register("{071355E4-0D51-46CA-AEEC-AD9B76ABC96B}",
                                                 "EVENT_ID_GpoLoadMonitorChX",
                                                 Helper.LocalizationSource);

            LocalizationRegister.Events.Register("{65552872-3015-47E1-874D-B3ECD864524E}",
                                                 "EVENT_ID_GpoLoadDetectChX",
                                                 Helper.LocalizationSource);

            LocalizationRegister.Events.Register("{4C333379-8874-42D4-9423-253AC9A8723E}",
                                                 "EVENT_ID_GpoPilotToneDetectChX",
                                                 Helper.LocalizationSource);

            LocalizationRegister.Events.Register("{5E693655-841C-4FC3-97D8-497B927038B4}",
                                                 "EVENT_ID_FanStatus",
                                                 Helper.LocalizationSource);

            LocalizationRegister.Events.Register("{5340DCFA-E658-4FFD-8819-8246AF457A45}",
                                                 "EVENT_ID_LowLoadProtectionChX",
                                                 Helper.LocalizationSource);

            LocalizationRegister.Events.Register("{89690CD3-5D9F-42D5-8E0D-CC239ACE4574}",
                                                 "EVENT_ID_PowerSupplyThermalLimit",
                                                 Helper.LocalizationSource);

            // A third group, PilotTone, gets its key here. The two IDs after it, like the
            // hardware-fault IDs above, only get localization keys in this file.
            LocalizationRegister.EventGroups.Register(EventGroupIdentifiers.PilotTone,
                                         "EVENT_GROUP_ID_PilotTone",
                                         Helper.LocalizationSource);

            LocalizationRegister.Events.Register("{72C83063-FC19-4461-8DB9-2416A0808B60}",
                                                 "EVENT_ID_SourcePilotTone",
                                                 Helper.LocalizationSource);

            LocalizationRegister.Events.Register("{C3414AA8-33FE-458E-9B7D-A05D5F0A7F56}",
                                                 "EVENT_ID_MainsPhases",
                                                 Helper.LocalizationSource);
        }

        /// <summary>
        /// Watches a channel's Gpo LoadImpedanceAlarm. The two tone condition classes below take
        /// the same steps with a different alarm component, measured value and limit pair.
        /// </summary>
        private class GpoImpedanceEventCondition: MultiValueObservableCondition<IRemoteComponent<bool>>
        {
            /// <summary>
            /// The base receives, in order: a filter accepting only KDSPAmplifier targets; a lookup
            /// that resolves the alarm component for channelGlobalIndex; a filter that returns true
            /// only when the property name is RemoteState; a function capturing values into an
            /// array; an evaluation of a snapshot of those values; and the two delays.
            /// </summary>
            public GpoImpedanceEventCondition(int channelGlobalIndex, TimeSpan activationDelay, TimeSpan deactivationDelay)
                : base(t => t is KDSPAmplifier,
                       (object target, out IRemoteComponent<bool> observable) =>
                       {
                           // Reassigned for every module, so after the loop it holds either the
                           // match from the module where the search stopped or null.
                           KDSPChannel channel = null;
                           // The cast relies on the filter above accepting only KDSPAmplifier
                           // targets. Modules are searched in order and the first one holding a
                           // matching channel wins; an amplifier with no modules leaves channel
                           // null.
                           foreach(Module module in ((KDSPAmplifier)target).Modules)
                           {
                               // Only KDSPChannel entries are considered, and within a module the
                               // first one whose GlobalIndex equals channelGlobalIndex is taken.
                               channel = module.Channels.OfType<KDSPChannel>().FirstOrDefault(channel1 => channel1.GlobalIndex ==  channelGlobalIndex);

                               // The break keeps the match; without it a later module would
                               // overwrite channel, possibly with null.
                               if (channel != null)
                                   break;
                           }

                           if (channel != null)
                           {
                               observable = channel.Gpo.LoadImpedanceAlarm;

                               return true;
                           }

                           // No module holds a channel with this global index, so the out value is
                           // null and the lookup reports failure.
                           observable = null;

                           return false;
                       },
                       (target, observable, property) => property.Equals(nameof(observable.RemoteState)),
                       observable => new object[] { channelGlobalIndex + 1,
                                                    observable.RemoteState,
                                                    ((GpoController)observable.Container).LoadImpedance.RemoteState,
                                                    ((GpoController)observable.Container).LoadImpedenceMinimum.EditableState,
                                                    ((GpoController)observable.Container).LoadImpedenceMaximum.EditableState    },
                       snapshot =>
                       {
                           // Values holds, in order: the one-based channel number (index 0 gives
                           // 1), the alarm's RemoteState, the LoadImpedance RemoteState, and the
                           // editable minimum and maximum. The Container casts assume the alarm
                           // belongs to a GpoController. Only Values[1] drives the result, ANDed
                           // with SupportsIEC60849AndGlobalDelay, so an alarm of true on an
                           // amplifier without that support evaluates to false.
                           var value = (bool)snapshot.Values[1] && ((KDSPAmplifier)snapshot.Token.Sentry.Target).SupportsIEC60849AndGlobalDelay;

                           // Severity follows the same flag: true gives ActiveWarning and false
                           // gives Inactive, and the snapshot is passed along with the result.
                           return new MultiValueObservableEvaluation<IRemoteComponent<bool>>(snapshot, 
                                                                                             value, 
                                                                                             value ? Severity.ActiveWarning : Severity.Inactive);
                       },
                       activationDelay,
                       deactivationDelay)
            {
            }
        }

        /// <summary>
        /// Same steps as GpoImpedanceEventCondition, but observes ToneInVoltageAlarm and captures
        /// ToneInVoltage with the tone input amplitude minimum and maximum.
        /// </summary>
        private class GpoToneInEventCondition: MultiValueObservableCondition<IRemoteComponent<bool>>
        {
            public GpoToneInEventCondition(int channelGlobalIndex, TimeSpan activationDelay, TimeSpan deactivationDelay)
                : base(t => t is KDSPAmplifier,
                       (object target, out IRemoteComponent<bool> observable) =>
                       {
                           KDSPChannel channel = null;
                           foreach(Module module in ((KDSPAmplifier)target).Modules)
                           {
                               channel = module.Channels.OfType<KDSPChannel>().FirstOrDefault(channel1 => channel1.GlobalIndex ==  channelGlobalIndex);

                               if (channel != null)
                                   break;
                           }

                           if (channel != null)
                           {
                               // This is the only step of the lookup that differs from the
                               // impedance condition: it selects the tone-input alarm of the
                               // channel's Gpo.
                               observable = channel.Gpo.ToneInVoltageAlarm;

                               return true;
                           }

                           observable = null;

                           return false;
                       },
                       (target, observable, property) => property.Equals(nameof(observable.RemoteState)),
                       observable => new object[] { channelGlobalIndex + 1,
                                                    observable.RemoteState,
                                                    ((GpoController)observable.Container).ToneInVoltage.RemoteState,
                                                    ((GpoController)observable.Container).ToneInputAmplitudeMinimum.EditableState,
                                                    ((GpoController)observable.Container).ToneInputAmplitudeMaximum.EditableState    },
                       snapshot =>
                       {
                           // Values[1] is the tone-input alarm state, while Values[2] to Values[4]
                           // carry the measured tone-input voltage and its limits. As with
                           // impedance, the alarm yields ActiveWarning only on amplifiers that
                           // support IEC60849 and global delay.
                           var value = (bool)snapshot.Values[1] && ((KDSPAmplifier)snapshot.Token.Sentry.Target).SupportsIEC60849AndGlobalDelay;

                           return new MultiValueObservableEvaluation<IRemoteComponent<bool>>(snapshot, 
                                                                                             value, 
                                                                                             value ? Severity.ActiveWarning : Severity.Inactive);
                       },
                       activationDelay,
                       deactivationDelay)
            {
            }
        }

        /// <summary>
        /// Same steps as GpoImpedanceEventCondition, but observes ToneOutVoltageAlarm and captures
        /// ToneOutVoltage with the tone output amplitude minimum and maximum.
        /// </summary>
        private class GpoToneOutEventCondition: MultiValueObservableCondition<IRemoteComponent<bool>>
        {
            public GpoToneOutEventCondition(int channelGlobalIndex, TimeSpan activationDelay, TimeSpan deactivationDelay)
                : base(t => t is KDSPAmplifier,
                       (object target, out IRemoteComponent<bool> observable) =>
                       {
                           KDSPChannel channel = null;
                           foreach(Module module in ((KDSPAmplifier)target).Modules)
                           {
                               channel = module.Channels.OfType<KDSPChannel>().FirstOrDefault(channel1 => channel1.GlobalIndex ==  channelGlobalIndex);

                               if (channel != null)
                                   break;
                           }

                           if (channel != null)
                           {
                               // Selects the tone-output alarm of the channel's Gpo; the channel
                               // search above matches the other two conditions.
                               observable = channel.Gpo.ToneOutVoltageAlarm;

                               return true;
                           }

                           observable = null;

                           return false;
                       },
                       (target, observable, property) => property.Equals(nameof(observable.RemoteState)),
                       observable => new object[] { channelGlobalIndex + 1,
                                                    observable.RemoteState,
                                                    ((GpoController)observable.Container).ToneOutVoltage.RemoteState,
                                                    ((GpoController)observable.Container).ToneOutputAmplitudeMinimum.EditableState,
                                                    ((GpoController)observable.Container).ToneOutputAmplitudeMaximum.EditableState    },
                       snapshot =>
                       {
                           // Values[1] is the tone-output alarm state, gated by
                           // SupportsIEC60849AndGlobalDelay exactly as in the other two
                           // conditions.
                           var value = (bool)snapshot.Values[1] && ((KDSPAmplifier)snapshot.Token.Sentry.Target).SupportsIEC60849AndGlobalDelay;

                           return new MultiValueObservableEvaluation<IRemoteComponent<bool>>(snapshot, 
                                                                                             value, 
                                                                                             value ? Severity.ActiveWarning : Severity.Inactive);
                       },
                       activationDelay,
                       deactivationDelay)
            {
            }
        }
    }
}
