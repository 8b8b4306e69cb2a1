using System;
using System.Linq;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Events;

namespace DalroVio.Audio.Models.Adau
{
    public partial class AdauModelsEventsPlugin
    {
        /// <summary>
        /// Event and sub-event codes the models name (AdauBasedModel.GetEventDefinitions). No source gives
        /// their values: numbered in the order the callers meet them.
        /// </summary>
        public enum EventCode : byte
        {
            AmplifierTempEvent,
        }

        public enum SubEventCode : byte
        {
            ExtAmplifierTempWarning,
        }

        /// <summary>
        /// The channel of an Adau device with the given zero-based global index, or null.
        /// </summary>
        private static AdauBasedChannel FindChannel(object target, int channelGlobalIndex)
            => ((AdauBased)target).Modules.SelectMany(module => module.Channels).FirstOrDefault(channel => channel.GlobalIndex == channelGlobalIndex);

        /// <summary>
        /// Active (an error) while the channel reports a protection (any value other than none).
        /// </summary>
        private partial class ProtectionChannelEventCondition
        {
            public ProtectionChannelEventCondition(int channelGlobalIndex, TimeSpan activateDelay, TimeSpan deactivateDelay)
                : base(target => target is AdauBased,
                       (object target, out IRemoteComponent<ChannelProtection> observable) =>
                       {
                           // A model with fewer channels has none of that index: the condition does not apply.
                           observable = FindChannel(target, channelGlobalIndex)?.Protection;
                           return observable != null;
                       },
                       (target, observable, property) => property.Equals(nameof(observable.RemoteState)),
                       observable => new object[] { channelGlobalIndex + 1, observable.RemoteState },
                       snapshot =>
                       {
                           var active = (ChannelProtection)snapshot.Values[1] != 0;
                           return new MultiValueObservableEvaluation<IRemoteComponent<ChannelProtection>>(snapshot, active, active ? Severity.Error : Severity.Inactive);
                       },
                       activateDelay,
                       deactivateDelay)
            {
            }
        }

        /// <summary>
        /// Active while the module's temperature is at the given level; the levels rise in severity
        /// (warning, limit, critical).
        /// </summary>
        private partial class TemperatureModuleEventCondition
        {
            public TemperatureModuleEventCondition(int moduleIndex, TempValueEnum level, TimeSpan activateDelay, TimeSpan deactivateDelay)
                : base(target => target is AdauBased,
                       (object target, out IRemoteComponent<TempValueEnum> observable) =>
                       {
                           observable = ((AdauBased)target).Modules.FirstOrDefault(module => module.Index == moduleIndex)?.TempValue;
                           return observable != null;
                       },
                       (target, observable, property) => property.Equals(nameof(observable.RemoteState)),
                       observable => new object[] { moduleIndex + 1, observable.RemoteState },
                       snapshot =>
                       {
                           var active = (TempValueEnum)snapshot.Values[1] == level;
                           var severity = level switch
                           {
                               TempValueEnum.Warning => Severity.Warning,
                               TempValueEnum.Limit => Severity.Alert,
                               _ => Severity.Danger,
                           };
                           return new MultiValueObservableEvaluation<IRemoteComponent<TempValueEnum>>(snapshot, active, active ? severity : Severity.Inactive);
                       },
                       activateDelay,
                       deactivateDelay)
            {
            }
        }

        /// <summary>
        /// Active (a warning) while a channel that has learnt its load impedance reads one outside the
        /// learnt window (reference plus or minus the tolerance).
        /// </summary>
        private partial class ImpedanceOutOfRangeChannelEventCondition
        {
            public ImpedanceOutOfRangeChannelEventCondition(int channelGlobalIndex, TimeSpan activateDelay, TimeSpan deactivateDelay)
                : base(target => target is AdauBased,
                       (object target, out IRemoteComponent<double> observable) =>
                       {
                           observable = FindChannel(target, channelGlobalIndex)?.LoadImpedance;
                           return observable != null;
                       },
                       (target, observable, property) => property.Equals(nameof(observable.RemoteState)),
                       observable =>
                       {
                           var channel = (AdauBasedChannel)observable.Container;
                           return new object[] { channelGlobalIndex + 1, observable.RemoteState, channel.ImpedanceMinValue, channel.ImpedanceMaxValue, channel.ImpedanceHasBeenLearnt };
                       },
                       snapshot =>
                       {
                           var value = (double)snapshot.Values[1];
                           var active = (bool)snapshot.Values[4] && (value < (double)snapshot.Values[2] || value > (double)snapshot.Values[3]);
                           return new MultiValueObservableEvaluation<IRemoteComponent<double>>(snapshot, active, active ? Severity.Warning : Severity.Inactive);
                       },
                       activateDelay,
                       deactivateDelay)
            {
            }
        }
    }
}
