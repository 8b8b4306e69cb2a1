using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Events;
using DalroVio.Events.Identifiers;

namespace DalroVio.Audio.Models.DSP4
{
    /// <summary>
    /// The events a DSP4 gives (BaseDSP4Model hands them out as its event definitions): the
    /// protection of each of the four output channels and the high temperature of each of the two
    /// modules. The event ids are the protection and high-temperature ids the models' events plug-in
    /// names, so they show under the same names.
    /// </summary>
    public static class DSP4EventsPlugin
    {
        private const int NUMBER_OF_MODULES = 2;
        private const int NUMBER_OF_CHANNELS_PER_MODULE = 2;

        private static readonly List<EventDefinition> m_EventDefinitions = new List<EventDefinition>();

        static DSP4EventsPlugin()
        {
            for (int channelGlobalIndex = 0; channelGlobalIndex < NUMBER_OF_MODULES * NUMBER_OF_CHANNELS_PER_MODULE; channelGlobalIndex++)
            {
                m_EventDefinitions.Add(new EventDefinition("{13C014FF-D7B8-4030-9407-7A2670D58941}", EventGroupIdentifiers.Protection,
                    new ChannelProtection(channelGlobalIndex, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(10))));
            }

            for (int moduleIndex = 0; moduleIndex < NUMBER_OF_MODULES; moduleIndex++)
            {
                m_EventDefinitions.Add(new EventDefinition("{4E19620D-6072-4ac2-9F5C-7880B2305B5C}", EventGroupIdentifiers.HighTemperature,
                    new ModuleHighTemperature(moduleIndex, TimeSpan.FromSeconds(10), TimeSpan.FromSeconds(5))));
            }
        }

        /// <summary>
        /// The definitions, read-only.
        /// </summary>
        public static IEnumerable<EventDefinition> GetEventDefinitions()
        {
            return m_EventDefinitions.AsReadOnly();
        }

        private static bool IsTarget(object target)
        {
            return target is DSP4;
        }

        private static bool TryExtractEntity(object target, out INotifyPropertyChanged observable)
        {
            var entity = target as RemoteableEntity;
            observable = entity;
            return entity != null;
        }

        private static bool IsRemoteStateChange(object target, INotifyPropertyChanged observable, string propertyName)
        {
            return propertyName.Equals("RemoteState");
        }

        private static bool IsLinkedChange(object target, INotifyPropertyChanged observable, string propertyName)
        {
            return propertyName.Equals("IsLinked");
        }

        private static object ExtractIsLinked(INotifyPropertyChanged observable)
        {
            return ((RemoteableEntity)observable).IsLinked;
        }

        /// <summary>
        /// Active while the channel (global index over the modules) reports its protection and the
        /// entity is linked; while unlinked the last state is kept.
        /// </summary>
        private sealed class ChannelProtection : SingleValueMultiObservableCondition
        {
            public ChannelProtection(int channelGlobalIndex, TimeSpan noWarmUpInterval, TimeSpan minimumLiveInterval)
                : base(IsTarget,
                    new TryExtract<INotifyPropertyChanged>[] { (object target, out INotifyPropertyChanged observable) => TryExtractProtection(target, channelGlobalIndex, out observable), TryExtractEntity },
                    new Func<object, INotifyPropertyChanged, string, bool>[] { IsRemoteStateChange, IsLinkedChange },
                    new Extract<INotifyPropertyChanged, object>[] { observable => ((RemoteComponent<bool>)observable).RemoteState, ExtractIsLinked },
                    Evaluate, noWarmUpInterval, minimumLiveInterval, AutoEvaluationMode.Forced)
            {
            }

            private static bool TryExtractProtection(object target, int channelGlobalIndex, out INotifyPropertyChanged observable)
            {
                observable = ((DSP4)target).Modules?.SelectMany(m => m.Channels).ElementAtOrDefault(channelGlobalIndex)?.Protection;
                return observable != null;
            }

            private static SingleValueMultiObservableEvaluation Evaluate(SingleValueMultiObservableSnapshot snapshot)
            {
                var protection = (bool)snapshot.Values[0];
                var isLinked = (bool)snapshot.Values[1];
                var active = isLinked ? protection : snapshot.Token.IsActive;
                return new SingleValueMultiObservableEvaluation(snapshot, active, active ? Severity.Error : Severity.None);
            }
        }

        /// <summary>
        /// Raised above the DSP4's high temperature threshold and kept until the module cools
        /// below the low one, while the entity is linked; while unlinked the last state is kept.
        /// </summary>
        private sealed class ModuleHighTemperature : SingleValueMultiObservableCondition
        {
            public ModuleHighTemperature(int moduleIndex, TimeSpan noWarmUpInterval, TimeSpan minimumLiveInterval)
                : base(IsTarget,
                    new TryExtract<INotifyPropertyChanged>[] { (object target, out INotifyPropertyChanged observable) => TryExtractTemperature(target, moduleIndex, out observable), TryExtractEntity },
                    new Func<object, INotifyPropertyChanged, string, bool>[] { IsRemoteStateChange, IsLinkedChange },
                    new Extract<INotifyPropertyChanged, object>[] { observable => ((RemoteComponent<double>)observable).RemoteState, ExtractIsLinked },
                    Evaluate, noWarmUpInterval, minimumLiveInterval, AutoEvaluationMode.Forced)
            {
            }

            private static bool TryExtractTemperature(object target, int moduleIndex, out INotifyPropertyChanged observable)
            {
                observable = ((DSP4)target).Modules?.ElementAtOrDefault(moduleIndex)?.Temperature;
                return observable != null;
            }

            private static SingleValueMultiObservableEvaluation Evaluate(SingleValueMultiObservableSnapshot snapshot)
            {
                var temperature = (double)snapshot.Values[0];
                var isLinked = (bool)snapshot.Values[1];
                var isActive = snapshot.Token.IsActive;
                var active = isLinked
                    ? (isActive ? temperature >= DSP4.TemperatureLowThreshold : temperature > DSP4.TemperatureHighThreshold)
                    : isActive;
                return new SingleValueMultiObservableEvaluation(snapshot, active, active ? Severity.Warning : Severity.None);
            }
        }
    }
}
