/*
 * Builds a fixed set of six alarm event definitions for KDSP amplifiers: impedance, tone-in and
 * tone-out, each for channel global indices 0 and 1. Each definition pairs a fixed identifier
 * string and the GpoAlarmOutOfRange group with a condition object. Each condition first accepts
 * only KDSPAmplifier targets, then binds to one channel's GPO alarm flag through Establish, then
 * watches that flag's RemoteState changes. On each snapshot it raises an Alert only when the flag
 * is set and the amplifier supports IEC60849 and global delay. The three condition classes differ
 * only in which alarm flag and which GpoController measurement and limit values they bind to and
 * describe.
 */
using DalroVio.Audio.Models.KDSPSeries;
using DalroVio.Entities.Components.Generic;
using DalroVio.Events;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Models.KSeries
{

    /// <summary>
    /// A helper class to produce event definitions for the GPO monitoring of KDSP amplifiers.
    /// </summary>
    public static class GpoEventDefinitions
    {
        /// <summary>
        /// Built once when the type is first used and shared by every caller; all six conditions
        /// pass 5 seconds as both dwell time and hysteresis to the base condition.
        /// </summary>
        private static readonly List<EventDefinition> m_EventDefinitions = new List<EventDefinition>
        {
            new EventDefinition(
                        "{D3C74570-1A7A-48E3-9AE7-D9A77B10C0E1}",
                        DalroVio.Audio.Events.EventGroupIdentifiers.GpoAlarmOutOfRange,
                        new GpoImpedanceEventCondition(0,
                        TimeSpan.FromSeconds(5),
                        TimeSpan.FromSeconds(5))),
            new EventDefinition(
                        "{6F0E1081-5E86-4CFF-8FA6-24E9502D78BC}",
                        DalroVio.Audio.Events.EventGroupIdentifiers.GpoAlarmOutOfRange,
                        new GpoImpedanceEventCondition(1,
                        TimeSpan.FromSeconds(5),
                        TimeSpan.FromSeconds(5))),
            new EventDefinition(
                        "{A20F918A-19D2-4A39-9D21-4BC05BCFD988}",
                        DalroVio.Audio.Events.EventGroupIdentifiers.GpoAlarmOutOfRange,
                        new GpoToneInEventCondition(0,
                        TimeSpan.FromSeconds(5),
                        TimeSpan.FromSeconds(5))),
            new EventDefinition(
                        "{A0F01D9D-B383-4C50-8634-B3DC623A0234}",
                        DalroVio.Audio.Events.EventGroupIdentifiers.GpoAlarmOutOfRange,
                        new GpoToneInEventCondition(1,
                        TimeSpan.FromSeconds(5),
                        TimeSpan.FromSeconds(5))),
            new EventDefinition(
                        "{CC1DA122-F617-4333-B863-48E398767738}",
                        DalroVio.Audio.Events.EventGroupIdentifiers.GpoAlarmOutOfRange,
                        new GpoToneOutEventCondition(0,
                        TimeSpan.FromSeconds(5),
                        TimeSpan.FromSeconds(5))),
            new EventDefinition(
                        "{7783124E-3954-4049-B016-7D14E993A510}",
                        DalroVio.Audio.Events.EventGroupIdentifiers.GpoAlarmOutOfRange,
                        new GpoToneOutEventCondition(1,
                        TimeSpan.FromSeconds(5),
                        TimeSpan.FromSeconds(5))),
        };

        /// <summary>
        /// The read-only wrapper still reflects the shared static list, but callers cannot add or
        /// remove definitions through it.
        /// </summary>
        public static IEnumerable<EventDefinition> GetEventDefinitions() => m_EventDefinitions.AsReadOnly();

        /// <summary>
        /// Binds to the load impedance alarm of the channel whose GlobalIndex equals
        /// channelGlobalIndex, searching across all modules of the amplifier.
        /// </summary>
        private class GpoImpedanceEventCondition : MultiValueObservableCondition<IRemoteComponent<bool>>
        {
            public GpoImpedanceEventCondition(int channelGlobalIndex, TimeSpan dwellTime, TimeSpan hysteresis)
                : base(dwellTime, hysteresis)
            {
                // The fluent chain sets up, in order, a target filter, the property-change filter,
                // how the observable is found, how a snapshot is evaluated and what values
                // describe the event.
                base
                    .WithRule(t => t is KDSPAmplifier)
                    .ObserveProperty((target, observable, property) => property.Equals("RemoteState"))
                    .Establish((object target, out IRemoteComponent<bool> observable) =>
                    {
                        // This cast cannot fail for targets that passed the WithRule filter above,
                        // which admits only KDSPAmplifier instances.
                        var amplifier = (KDSPAmplifier)target;

                        KDSPChannel channel = null;

                        // Modules are searched in order and the first matching channel wins; the
                        // break matters because channel is reassigned on every pass, so a later
                        // module without a match would reset it to null.
                        foreach (var module in amplifier.Modules)
                        {
                            channel = module.Channels.OfType<KDSPChannel>().FirstOrDefault(channel => channel.GlobalIndex == channelGlobalIndex);

                            if (channel != null)
                            {
                                break;
                            }
                        }

                        // If no module holds a channel with that index, for example index 1 on an
                        // amplifier that has only one channel, Establish reports false and hands
                        // back a null observable.
                        if (channel != null)
                        {
                            observable = channel.Gpo.LoadImpedanceAlarm;
                            return true;
                        }

                        observable = null;
                        return false;
                    })
                    .OnSnapshot(snapshot =>
                    {
                        // The alarm flag alone is not enough: if Values[1] is true but the
                        // amplifier reports SupportsIEC60849AndGlobalDelay as false, state is
                        // false and the severity stays Normal.
                        bool state = (bool)snapshot.Values[1] ? ((KDSPAmplifier)snapshot.Token.Sentry.Target).SupportsIEC60849AndGlobalDelay : false;
                        // Severity follows state directly: true maps to Alert and false maps to
                        // Normal.
                        return new MultiValueObservableEvaluation<IRemoteComponent<bool>>(snapshot, state, state ? Severity.Alert : Severity.Normal);
                    })
                    .DescribeWith(o => new object[]
                    {
                        channelGlobalIndex + 1,
                        o.RemoteState,
                        ((GpoController)o.Container).LoadImpedance.RemoteState,
                        ((GpoController)o.Container).LoadImpedenceMinimum.EditableState,
                        ((GpoController)o.Container).LoadImpedenceMaximum.EditableState
                    });
            }
        }

        /// <summary>
        /// Same search, bind and evaluation as the impedance condition, but bound to the tone input
        /// voltage alarm and its amplitude limits.
        /// </summary>
        private class GpoToneInEventCondition : MultiValueObservableCondition<IRemoteComponent<bool>>
        {
            public GpoToneInEventCondition(int channelGlobalIndex, TimeSpan dwellTime, TimeSpan hysteresis)
                : base(dwellTime, hysteresis)
            {
                base
                    .WithRule(t => t is KDSPAmplifier)
                    .ObserveProperty((target, observable, property) => property.Equals("RemoteState"))
                    .Establish((object target, out IRemoteComponent<bool> observable) =>
                    {
                        var amplifier = (KDSPAmplifier)target;

                        KDSPChannel channel = null;

                        // The break after a match keeps the found channel from being overwritten
                        // by a later module's failed search.
                        foreach (var module in amplifier.Modules)
                        {
                            channel = module.Channels.OfType<KDSPChannel>().FirstOrDefault(channel => channel.GlobalIndex == channelGlobalIndex);

                            if (channel != null)
                            {
                                break;
                            }
                        }

                        if (channel != null)
                        {
                            // Only the bound flag differs from the impedance condition, so changes
                            // to the search must be repeated in all three classes.
                            observable = channel.Gpo.ToneInVoltageAlarm;
                            return true;
                        }

                        observable = null;
                        return false;
                    })
                    .OnSnapshot(snapshot =>
                    {
                        // As with impedance, a raised flag on an amplifier without IEC60849 and
                        // global delay support still evaluates to Normal.
                        bool state = (bool)snapshot.Values[1] ? ((KDSPAmplifier)snapshot.Token.Sentry.Target).SupportsIEC60849AndGlobalDelay : false;
                        return new MultiValueObservableEvaluation<IRemoteComponent<bool>>(snapshot, state, state ? Severity.Alert : Severity.Normal);
                    })
                    .DescribeWith(o => new object[]
                    {
                        channelGlobalIndex + 1,
                        o.RemoteState,
                        ((GpoController)o.Container).ToneInVoltage.RemoteState,
                        ((GpoController)o.Container).ToneInputAmplitudeMinimum.EditableState,
                        ((GpoController)o.Container).ToneInputAmplitudeMaximum.EditableState
                    });
            }
        }

        /// <summary>
        /// Same search, bind and evaluation again, here bound to the tone output voltage alarm and
        /// its output amplitude limits.
        /// </summary>
        private class GpoToneOutEventCondition : MultiValueObservableCondition<IRemoteComponent<bool>>
        {
            public GpoToneOutEventCondition(int channelGlobalIndex, TimeSpan dwellTime, TimeSpan hysteresis)
                : base(dwellTime, hysteresis)
            {
                base
                    .WithRule(t => t is KDSPAmplifier)
                    .ObserveProperty((target, observable, property) => property.Equals("RemoteState"))
                    .Establish((object target, out IRemoteComponent<bool> observable) =>
                    {
                        var amplifier = (KDSPAmplifier)target;

                        KDSPChannel channel = null;

                        // A channel index absent from every module leaves channel null, and
                        // Establish then returns false.
                        foreach (var module in amplifier.Modules)
                        {
                            channel = module.Channels.OfType<KDSPChannel>().FirstOrDefault(channel => channel.GlobalIndex == channelGlobalIndex);

                            if (channel != null)
                            {
                                break;
                            }
                        }

                        if (channel != null)
                        {
                            // The tone output voltage alarm flag is what ObserveProperty watches
                            // for RemoteState changes.
                            observable = channel.Gpo.ToneOutVoltageAlarm;
                            return true;
                        }

                        observable = null;
                        return false;
                    })
                    .OnSnapshot(snapshot =>
                    {
                        // Values[1] is read as a bool and gated by the amplifier's IEC60849 and
                        // global delay support, exactly as in the other two conditions.
                        bool state = (bool)snapshot.Values[1] ? ((KDSPAmplifier)snapshot.Token.Sentry.Target).SupportsIEC60849AndGlobalDelay : false;
                        return new MultiValueObservableEvaluation<IRemoteComponent<bool>>(snapshot, state, state ? Severity.Alert : Severity.Normal);
                    })
                    .DescribeWith(o => new object[]
                    {
                        channelGlobalIndex + 1,
                        o.RemoteState,
                        ((GpoController)o.Container).ToneOutVoltage.RemoteState,
                        ((GpoController)o.Container).ToneOutputAmplitudeMinimum.EditableState,
                        ((GpoController)o.Container).ToneOutputAmplitudeMaximum.EditableState
                    });
            }
        }
    }
}
