/*
 * Converts audio-system configuration and scene data in both directions between the server's
 * protobuf messages and the application's status objects. The ToArmonia overloads read messages
 * into status objects, and the ToServerProtobuf overloads build messages from status objects. Both
 * sides walk the tree from the top down: a configuration or scene converts each child list by
 * calling the matching overload on every element, and enum values pass through explicit switches.
 * Some mappings are many-to-one (Aes3E and Aes3, MonoS and Mono), and several numeric fields are
 * narrowed to float on the way out, so a round trip does not always reproduce its input. Scene
 * deployment wraps each converted scene in a Pbcurrent tagged with the configuration id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Project4221.Proto.Server;

using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Entities.Enums;

using pbAction = Project4221.Proto.Server.pbAction;
using pbConfiguration = Project4221.Proto.Server.pbConfiguration;
using pbDevice = Project4221.Proto.Server.pbDevice;
using pbDeviceSource = Project4221.Proto.Server.pbDeviceSource;
using pbEQType = Project4221.Proto.Server.pbEQType;
using pbEventParam = Project4221.Proto.Server.pbEventParam;
using pbEventsHandler = Project4221.Proto.Server.pbEventsHandler;
using pbEventsTrigger = Project4221.Proto.Server.pbEventsTrigger;
using pbFilters = Project4221.Proto.Server.pbFilters;
using pbFormulaParam = Project4221.Proto.Server.pbFormulaParam;
using pbFormulaTriggerType = Project4221.Proto.Server.pbFormulaTriggerType;
using pbKnob = Project4221.Proto.Server.pbKnob;
using pbParam = Project4221.Proto.Server.pbParam;
using pbRedundancy = Project4221.Proto.Server.pbRedundancy;
using pbRedundancyPriority = Project4221.Proto.Server.pbRedundancyPriority;
using pbRedundancyServerType = Project4221.Proto.Server.pbRedundancyServerType;
using pbScene = Project4221.Proto.Server.pbScene;
using pbSceneSource = Project4221.Proto.Server.pbSceneSource;
using pbSceneSpeaker = Project4221.Proto.Server.pbSceneSpeaker;
using pbSceneSubZone = Project4221.Proto.Server.pbSceneSubZone;
using pbSceneZone = Project4221.Proto.Server.pbSceneZone;
using pbSource = Project4221.Proto.Server.pbSource;
using pbSourceAudioType = Project4221.Proto.Server.pbSourceAudioType;
using pbSourceChannel = Project4221.Proto.Server.pbSourceChannel;
using pbSourceKind = Project4221.Proto.Server.pbSourceKind;
using pbSourceType = Project4221.Proto.Server.pbSourceType;
using pbSpeaker = Project4221.Proto.Server.pbSpeaker;
using pbSubZone = Project4221.Proto.Server.pbSubZone;
using pbVersoDevice = Project4221.Proto.Server.pbVersoDevice;
using pbViewHostDevice = Project4221.Proto.Server.pbViewHostDevice;
using pbWallMountDevice = Project4221.Proto.Server.pbWallMountDevice;
using pbZone = Project4221.Proto.Server.pbZone;

namespace DalroVio.Audio.Common.InstallSys
{
    /// <summary>
    /// Holds only extension methods and no state of its own, so the methods can be called in any
    /// order; each call builds new result objects. Most enum switches throw
    /// ArgumentOutOfRangeException on an unmapped value, and that exception aborts the whole outer
    /// conversion that reached it.
    /// </summary>
    public static class ServerConversionHelper
    {
        #region To Server

        #region Deploy scene

        /// <summary>
        /// Shared by both deploy entry points, so every deployed scene gets the same envelope: the
        /// configuration id plus the scene converted through the SceneStatus overload further down.
        /// </summary>
        private static Pbcurrent getSceneDeployProtobuf(string idConfig, SceneStatus scene) => new Pbcurrent
        {
            IdConfig = idConfig,
            Version = 1, // MANDATORY
            Scene = scene.ToServerProtobuf()
        };

        /// <summary>
        /// ActiveScene must be non-null, because the scene converter reads its members directly; a
        /// null scene fails inside the converter, not here.
        /// </summary>
        public static Pbcurrent GetActiveSceneServerProtobuf(this TotalConfigurationStatus me) => getSceneDeployProtobuf(me.Config.Id, me.ActiveScene);

        /// <summary>
        /// This is a lazy iterator: no conversion happens at call time. me.Scenes and me.Config.Id
        /// are read only when the result is enumerated, and each enumeration builds new messages.
        /// For example, a configuration with three scenes yields three Pbcurrent objects that all
        /// carry the same IdConfig.
        /// </summary>
        public static IEnumerable<Pbcurrent> GetScenesServerProtobuf(this TotalConfigurationStatus me)
        {
            foreach (var scene in me.Scenes)
            {
                yield return getSceneDeployProtobuf(me.Config.Id, scene);
            }
        }

        #endregion Deploy scene

        /// <summary>
        /// Plain field copy; it is the inverse of the SpeakerSceneStatus overload further down,
        /// except that Gain and Delay were narrowed to float when written.
        /// </summary>
        public static SpeakerSceneStatus ToArmonia(this pbSceneSpeaker me) => new SpeakerSceneStatus
        {
            Gain = me.Gain,
            SpeakerId = me.Id,
            Mute = me.Mute,
            Delay = me.Delay,
            Polarity = me.Polarity
        };

        /// <summary>
        /// Each child list goes through the method group ToArmonia, and the compiler picks the
        /// overload from the element type. Every list must be non-null, since Select is called on
        /// it directly, and a failure in any one element aborts the whole scene.
        /// </summary>
        public static SceneStatus ToArmonia(this pbScene me) => new SceneStatus
        {
            Id = me.Id,
            Name = me.Name,
            Index = me.Index,
            Sources = me.Sources.Select(ToArmonia).ToList(),
            Zones = me.Zones.Select(ToArmonia).ToList(),
            Speakers = me.Speakers.Select(ToArmonia).ToList(),
            SubZones = me.SubZones.Select(ToArmonia).ToList()
        };

        /// <summary>
        /// Filters go through the pbFilters overload, so a filter with an unmapped EQ type throws
        /// and no SourceSceneStatus is produced.
        /// </summary>
        public static SourceSceneStatus ToArmonia(this pbSceneSource me) => new SourceSceneStatus
        {
            Gain = me.Gain,
            SourceId = me.Id,
            Mute = me.Mute,
            Filters = me.Filters.Select(ToArmonia).ToList()
        };

        /// <summary>
        /// A sub-zone scene entry carries only its id and gain, unlike zones and sources, which
        /// also hold mute and filters.
        /// </summary>
        public static SubZoneSceneStatus ToArmonia(this pbSceneSubZone me) => new SubZoneSceneStatus
        {
            Gain = me.Gain,
            SubZoneId = me.Id
        };

        /// <summary>
        /// The priority list falls back to GetDefaultActiveSourceByPriorityList(activeSource) only
        /// when activeSourceByPriorities is null. An empty but non-null array gives an empty list
        /// through ?.ToList(), so an explicitly empty priority list is kept as empty and is not
        /// replaced by the default.
        /// </summary>
        public static ZoneSceneStatus ToArmonia(this pbSceneZone me) => new ZoneSceneStatus
        {
            ActiveSource = me.activeSource,
            Gain = me.Gain,
            ZoneId = me.Id,
            Mute = me.Mute,
            Filters = me.Filters.Select(ToArmonia).ToList(),
            ActiveSourceByPriority = me.activeSourceByPriorities?.ToList() ?? ZoneSceneStatus.GetDefaultActiveSourceByPriorityList(me.activeSource)
        };

        /// <summary>
        /// Numeric filter fields are copied as they are; only Type needs a conversion, through the
        /// pbEQType switch.
        /// </summary>
        public static IirFilterStatus ToArmonia(this pbFilters me) => new IirFilterStatus
        {
            Frequency = me.Frequency,
            Gain = me.Gain,
            Enable = me.Enable,
            Q = me.Q,
            Slope = me.Slope,
            Index = me.Index,
            Type = me.Type.ToArmonia()
        };

        /// <summary>
        /// One-to-one mapping over five filter shapes; the reverse switch at the end of the class
        /// lists the same pairs, so a new filter type has to be added to both.
        /// </summary>
        public static ParametricFilterType ToArmonia(this pbEQType me)
        {
            switch (me)
            {
                case pbEQType.Peaking:
                    return ParametricFilterType.Peaking;
                case pbEQType.LowShelving:
                    return ParametricFilterType.LowShelving;
                case pbEQType.HighShelving:
                    return ParametricFilterType.HighShelving;
                case pbEQType.LowPass:
                    return ParametricFilterType.LowPass;
                case pbEQType.HighPass:
                    return ParametricFilterType.HighPass;
                // Any value outside the five listed cases aborts the filter, and with it the scene
                // or source that contains it.
                default:
                    throw new ArgumentOutOfRangeException(nameof(me), me, null);
            }
        }

        /// <summary>
        /// Every repeated field is converted element by element and must be non-null; only
        /// Redundancy is optional, and it stays null when the message has none. The configuration
        /// Version field is not read into the status object.
        /// </summary>
        public static ConfigurationStatus ToArmonia(this pbConfiguration me) => new ConfigurationStatus
        {
            Id = me.Id,
            VersionId = me.VersionId,
            EventPort = me.EventPort,
            Sources = me.Sources.Select(x => x.ToArmonia()).ToList(),
            Zones = me.Zones.Select(x => x.ToArmonia()).ToList(),
            Speakers = me.Speakers.Select(x => x.ToArmonia()).ToList(),
            Triggers = me.EventsTriggers.Select(x => x.ToArmonia()).ToList(),
            Handlers = me.EventsHandlers.Select(x => x.ToArmonia()).ToList(),
            Devices = me.Devices.Select(x => x.ToArmonia()).ToList(),
            TouchPanels = me.WallMountDevices.Select(x => x.ToArmonia()).ToList(),
            ViewsHosts = me.ViewHostDevices.Select(x => x.ToArmonia()).ToList(),
            VersoDevices = me.VersoDevices.Select(x => x.ToArmonia()).ToList(),
            Redundancy = me.Redundancy?.ToArmonia(),
            SubZones = me.SubZones.Select(ToArmonia).ToList()
        };

        /// <summary>
        /// Select keeps message order, so each entry keeps the same position in Priority that it
        /// had in the message.
        /// </summary>
        public static RedundancyStatus ToArmonia(this pbRedundancy me) => new RedundancyStatus
        {
            Priority = me.Priorities.Select(x => x.ToArmonia()).ToList()
        };

        /// <summary>
        /// Assigning to type and returning after the switch behaves the same as returning from each
        /// case; unmapped values still throw before the return.
        /// </summary>
        public static RedundancyServerType ToArmonia(this pbRedundancyServerType me)
        {
            RedundancyServerType type;
            switch (me)
            {
                case pbRedundancyServerType.ViewsHost:
                    type = RedundancyServerType.ViewsHost;
                    break;
                case pbRedundancyServerType.Wallmount:
                    type = RedundancyServerType.Wallmount;
                    break;
                case pbRedundancyServerType.Amplifier:
                    type = RedundancyServerType.Amplifier;
                    break;
                case pbRedundancyServerType.Verso:
                    type = RedundancyServerType.Verso;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(me), me, null);
            }
            return type;
        }

        /// <summary>
        /// Each priority entry pairs a device id with its server type, which is converted through
        /// the switch above.
        /// </summary>
        public static RedundancyPriorityStatus ToArmonia(this pbRedundancyPriority me) => new RedundancyPriorityStatus
        {
            Id = me.Id,
            Type = me.Type.ToArmonia()
        };

        /// <summary>
        /// DeviceMatch must be present, since SerialNumber is read through it without a null check;
        /// messages built by the reverse overload always carry one.
        /// </summary>
        public static TouchPanelStatus ToArmonia(this pbWallMountDevice me) => new TouchPanelStatus
        {
            Id = me.Id,
            Name = me.Name,
            ViewId = me.ViewId,
            SerialNumber = me.DeviceMatch.SerialNumber,
            Model = me.Model,
            MinFirmwareVersion = me.MinimumFirmwareVersion
        };

        /// <summary>
        /// Same shape as the wall-mount conversion but without a ViewId; the serial number again
        /// comes from the nested DeviceMatch, which must be non-null.
        /// </summary>
        public static ViewsHostStatus ToArmonia(this pbViewHostDevice me) => new ViewsHostStatus
        {
            Id = me.Id,
            Name = me.Name,
            SerialNumber = me.DeviceMatch.SerialNumber,
            Model = me.Model,
            MinFirmwareVersion = me.MinimumFirmwareVersion
        };

        /// <summary>
        /// Same field set as the view-host conversion, and it has the same need for a non-null
        /// DeviceMatch.
        /// </summary>
        public static VersoStatus ToArmonia(this pbVersoDevice me) => new VersoStatus
        {
            Id = me.Id,
            Name = me.Name,
            SerialNumber = me.DeviceMatch.SerialNumber,
            Model = me.Model,
            MinFirmwareVersion = me.MinimumFirmwareVersion
        };

        /// <summary>
        /// A null Speakers or Sources field becomes an empty list, but the two available-channel
        /// lists stay null when absent. The reverse overload passes them back with ?.ToArray(), so
        /// an absent list stays absent and an empty one stays empty across a round trip. The serial
        /// number comes from AmplifierMatch, not DeviceMatch.
        /// </summary>
        public static DeviceStatus ToArmonia(this pbDevice me) => new DeviceStatus
        {
            Id = me.Id,
            Name = me.Name,
            Model = me.Model,
            IsDante = me.IsDante,
            IsAES67 = me.IsAES67,
            SerialNumber = me.AmplifierMatch.SerialNumber,
            Speakers = me.Speakers?.ToList() ?? new List<uint>(),
            Sources = me.Sources?.Select(x => x.ToArmonia()).ToList() ?? new List<DeviceSourceStatus>(),
            AvailableSourceChannels = me.availableSourceChannels?.ToList(),
            AvailableTxTransmitterChannels = me.availableTxRetrasmitChannels?.ToList(),
            MinFirmwareVersion = me.MinimumFirmwareVersion
        };

        /// <summary>
        /// A device source keeps only its id and signal format; the format goes through the
        /// pbSourceType switch, which throws on unmapped values.
        /// </summary>
        public static DeviceSourceStatus ToArmonia(this pbDeviceSource me) => new DeviceSourceStatus
        {
            Id = me.Id,
            Type = me.Type.ToArmonia()
        };

        /// <summary>
        /// The message's AudioType becomes the Icon property, and it is the only enum read here
        /// that does not throw on an unmapped value.
        /// </summary>
        public static SourceStatus ToArmonia(this pbSource me) => new SourceStatus
        {
            Id = me.Id,
            Type = me.Type.ToArmonia(),
            Kind = me.Kind.ToArmonia(),
            Transmitter = me.Transmitter,
            Channels = me.Channels.Select(x => x.ToArmonia()).ToList(),
            Name = me.Name,
            Icon = me.AudioType.ToArmonia(),
            IsHidden = me.IsHidden
        };

        /// <summary>
        /// Field names cross over: the message's Source string becomes DanteName and its Id becomes
        /// SourceId.
        /// </summary>
        public static SourceStatus.SourceChannelStatus ToArmonia(this pbSourceChannel me) => new SourceStatus.SourceChannelStatus
        {
            DanteName = me.Source,
            SourceId = me.Id
        };

        /// <summary>
        /// Aes3E is never produced on this side: the write switch turns Aes3E into Aes3, so a
        /// source written as Aes3E reads back as Aes3.
        /// </summary>
        public static SourceFormat ToArmonia(this pbSourceType me)
        {
            switch (me)
            {
                case pbSourceType.Aes67:
                    return SourceFormat.Aes67;
                case pbSourceType.Dante:
                    return SourceFormat.Dante;
                case pbSourceType.Aes3:
                    return SourceFormat.Aes3;
                case pbSourceType.Analog:
                    return SourceFormat.Analog;
                default:
                    throw new ArgumentOutOfRangeException(nameof(me), me, null);
            }
        }

        /// <summary>
        /// MonoS is never produced on this side: the write switch sends MonoS as Mono, so it reads
        /// back as Mono.
        /// </summary>
        public static SourceChannelsTypeEnum ToArmonia(this pbSourceKind me)
        {
            switch (me)
            {
                case pbSourceKind.Mono:
                    return SourceChannelsTypeEnum.Mono;
                case pbSourceKind.Stereo:
                    return SourceChannelsTypeEnum.Stereo;
                case pbSourceKind.Nsource:
                    return SourceChannelsTypeEnum.NSource;
                default:
                    throw new ArgumentOutOfRangeException(nameof(me), me, null);
            }
        }

        /// <summary>
        /// A null Speakers field becomes an empty list; the gain limit fields are copied as they
        /// are.
        /// </summary>
        public static SubZoneStatus ToArmonia(this pbSubZone me) => new SubZoneStatus
        {
            Id = me.Id,
            Speakers = me.Speakers?.ToList() ?? new List<uint>(),
            Name = me.Name,
            GainLimitsEnable = me.GainLimitsEnable,
            MaxGainLimit = me.MaxGainLimit,
            MinGainLimit = me.MinGainLimit
        };

        /// <summary>
        /// Each of the three id lists defaults to an empty list when the message leaves it null, so
        /// callers can enumerate them without null checks.
        /// </summary>
        public static ZoneStatus ToArmonia(this pbZone me) => new ZoneStatus
        {
            Id = me.Id,
            AvailableSources = me.availableSources?.ToList() ?? new List<uint>(),
            Speakers = me.Speakers?.ToList() ?? new List<uint>(),
            Name = me.Name,
            GainLimitsEnable = me.GainLimitsEnable,
            MaxGainLimit = me.MaxGainLimit,
            MinGainLimit = me.MinGainLimit,
            SubZones = me.SubZones?.ToList() ?? new List<uint>()
        };

        /// <summary>
        /// Mono and stereo behaviors go through their own switches and throw on unmapped values,
        /// while the multichannel behavior is copied as it is with no conversion.
        /// </summary>
        public static SpeakerStatus ToArmonia(this pbSpeaker me) => new SpeakerStatus
        {
            Id = me.Id,
            Index = me.Index,
            Name = me.Name,
            WaysCount = me.Ways,
            SourcesBehaviorMono = me.sourcesBehaviorMono.ToArmonia(),
            SourcesBehaviorStereo = me.sourcesBehaviorStereo.ToArmonia(),
            SourcesBehaviorMultichannels = me.sourcesBehaviorMultichannels
        };

        /// <summary>
        /// Two-value mapping; the names are the same on both sides, and the reverse switch further
        /// down must stay in step with this one.
        /// </summary>
        public static SpeakerMonoSourceEnum ToArmonia(this SourcesBehaviorMonoEnum me)
        {
            switch (me)
            {
                case SourcesBehaviorMonoEnum.MonoO:
                    return SpeakerMonoSourceEnum.MonoO;
                case SourcesBehaviorMonoEnum.MonoM:
                    return SpeakerMonoSourceEnum.MonoM;
                default:
                    throw new ArgumentOutOfRangeException(nameof(me), me, null);
            }
        }

        /// <summary>
        /// Four-value mapping kept in step with its reverse switch further down; any other value
        /// throws.
        /// </summary>
        public static SpeakerStereoSourceEnum ToArmonia(this SourcesBehaviorStereoEnum me)
        {
            switch (me)
            {
                case SourcesBehaviorStereoEnum.StereoO:
                    return SpeakerStereoSourceEnum.StereoO;
                case SourcesBehaviorStereoEnum.StereoL:
                    return SpeakerStereoSourceEnum.StereoL;
                case SourcesBehaviorStereoEnum.StereoR:
                    return SpeakerStereoSourceEnum.StereoR;
                case SourcesBehaviorStereoEnum.StereoM:
                    return SpeakerStereoSourceEnum.StereoM;
                default:
                    throw new ArgumentOutOfRangeException(nameof(me), me, null);
            }
        }

        /// <summary>
        /// Actions are appended in message order through AddRange; one action with an unmapped type
        /// throws and no handler is produced.
        /// </summary>
        public static EventHandlerStatus ToArmonia(this pbEventsHandler me)
        {
            var result = new EventHandlerStatus
                         {
                             EventId = me.Event
                         };

            result.Actions.AddRange(me.Actions.Select(x => x.ToArmonia()));

            return result;
        }

        /// <summary>
        /// StaticParams are copied raw, with no conversion, while each event parameter is converted
        /// so that its formula type and formula arguments are mapped.
        /// </summary>
        public static EventHandlerStatus.EventActionStatus ToArmonia(this pbAction me)
        {
            var action = new EventHandlerStatus.EventActionStatus
                         {
                             Type = me.ActionType.ToArmonia()
                         };

            action.StaticParams.AddRange(me.StaticParams);
            action.EventParams.AddRange(me.EventParameters.Select(x => x.ToArmonia()));

            return action;
        }

        /// <summary>
        /// FormulaParams go through the pbFormulaParam overload, which throws InvalidCastException
        /// for an entry with none of its value fields set.
        /// </summary>
        public static EventHandlerStatus.EventParamStatus ToArmonia(this pbEventParam me)
        {
            var param = new EventHandlerStatus.EventParamStatus
                        {
                            Param = me.Param,
                            Formula = me.Formula.ToArmonia()
                        };
            param.FormulaParams.AddRange(me.FormulaParams.Select(ToArmonia));

            return param;
        }

        /// <summary>
        /// The server value Passtrought maps to PassThrough; only the two listed formulas are
        /// accepted.
        /// </summary>
        public static EventHandlerStatus.EventParamStatus.FormulaHandlerType ToArmonia(this pbFormulaHandlerType me)
        {
            switch (me)
            {
                case pbFormulaHandlerType.Passtrought:
                    return EventHandlerStatus.EventParamStatus.FormulaHandlerType.PassThrough;
                case pbFormulaHandlerType.RescaleGain:
                    return EventHandlerStatus.EventParamStatus.FormulaHandlerType.RescaleGain;
                default:
                    throw new ArgumentOutOfRangeException(nameof(me), me, null);
            }
        }

        /// <summary>
        /// Ten action types, each mapped one-to-one; the reverse switch further down lists the same
        /// ten pairs in a different order, so a new action type needs both switches.
        /// </summary>
        public static EventHandlerStatus.EventActionStatus.ActionType ToArmonia(this pbActionType me)
        {
            switch (me)
            {
                case pbActionType.ActiontypeActivatesourcepriority:
                    return EventHandlerStatus.EventActionStatus.ActionType.ActivateSourceByPriority;
                case pbActionType.ActiontypeActivatesource:
                    return EventHandlerStatus.EventActionStatus.ActionType.ActivateSource;
                case pbActionType.ActiontypeZonegain:
                    return EventHandlerStatus.EventActionStatus.ActionType.ZoneGain;
                case pbActionType.ActiontypeSourcegain:
                    return EventHandlerStatus.EventActionStatus.ActionType.SourceGain;
                case pbActionType.ActiontypeScenesel:
                    return EventHandlerStatus.EventActionStatus.ActionType.ActivateScene;
                case pbActionType.ActiontypeStandby:
                    return EventHandlerStatus.EventActionStatus.ActionType.Standby;
                case pbActionType.ActiontypeZonemute:
                    return EventHandlerStatus.EventActionStatus.ActionType.ZoneMute;
                case pbActionType.ActiontypeSourcemute:
                    return EventHandlerStatus.EventActionStatus.ActionType.SourceMute;
                case pbActionType.ActiontypeForcedstandby:
                    return EventHandlerStatus.EventActionStatus.ActionType.ForcedStandby;
                case pbActionType.ActiontypeSubzonegain:
                    return EventHandlerStatus.EventActionStatus.ActionType.SubZoneGain;
                default:
                    throw new ArgumentOutOfRangeException(nameof(me), me, null);
            }
        }

        /// <summary>
        /// The timing fields and Device are copied with no change of units, and each trigger
        /// parameter is converted and appended in message order.
        /// </summary>
        public static EventTriggerStatus ToArmonia(this pbEventsTrigger me)
        {
            var result = new EventTriggerStatus
                         {
                             EventId = me.Event,
                             FilterTime = me.FilterTime,
                             MinTime = me.MinTime,
                             ResendTime = me.ResendTime,
                             Device = me.Device
                         };
            result.Params.AddRange(me.Params.Select(x => x.ToArmonia()));

            return result;
        }

        /// <summary>
        /// HwInputIds are appended as they are, while the formula type and formula arguments go
        /// through their converters.
        /// </summary>
        public static EventTriggerStatus.EventParamStatus ToArmonia(this pbParam me)
        {
            var param = new EventTriggerStatus.EventParamStatus
                        {
                            ResendThreshold = me.ResendThreshold,
                            Formula = me.Formula.ToArmonia()
                        };
            param.HwInputIds.AddRange(me.HwInputIds);
            param.FormulaParams.AddRange(me.FormulaParams.Select(x => x.ToArmonia()));

            return param;
        }

        /// <summary>
        /// None is an explicit case, so only values outside the six listed ones throw.
        /// </summary>
        public static EventTriggerStatus.EventParamStatus.FormulaType ToArmonia(this pbFormulaTriggerType me)
        {
            switch (me)
            {
                case pbFormulaTriggerType.LinearScale:
                    return EventTriggerStatus.EventParamStatus.FormulaType.LinearScale;
                case pbFormulaTriggerType.ToInt:
                    return EventTriggerStatus.EventParamStatus.FormulaType.ToInt;
                case pbFormulaTriggerType.ToUint:
                    return EventTriggerStatus.EventParamStatus.FormulaType.ToUint;
                case pbFormulaTriggerType.FromdbScale:
                    return EventTriggerStatus.EventParamStatus.FormulaType.FromdbScale;
                case pbFormulaTriggerType.Compare:
                    return EventTriggerStatus.EventParamStatus.FormulaType.Compare;
                case pbFormulaTriggerType.None:
                    return EventTriggerStatus.EventParamStatus.FormulaType.None;
                default:
                    throw new ArgumentOutOfRangeException(nameof(me), me, null);
            }
        }

        public static EventFormulaParamStatus ToArmonia(this pbFormulaParam me)
        {
            var result = new EventFormulaParamStatus
            {
                Value = me.ShouldSerializeF() 
                    ? me.F 
                    : me.ShouldSerializeI()
                        ? (object) me.I
                        : me.ShouldSerializeU()
                            ? me.U
                            : throw new InvalidCastException("Value format not allowed")
            };
            return result;
        }

        public static SourceType ToArmonia(this pbSourceAudioType me)
        {
            // Starts at Generic and the switch has no default branch, so any unlisted value yields
            // Generic instead of throwing, unlike the other enum reads.
            var type = SourceType.Generic;
            switch (me)
            {
                case pbSourceAudioType.Generic:
                    type = SourceType.Generic;
                    break;
                case pbSourceAudioType.Cd:
                    type = SourceType.Cd;
                    break;
                case pbSourceAudioType.Cloudmusic:
                    type = SourceType.Cloudmusic;
                    break;
                case pbSourceAudioType.Mic:
                    type = SourceType.Mic;
                    break;
                case pbSourceAudioType.Mixingconsole:
                    type = SourceType.Mixingconsole;
                    break;
                case pbSourceAudioType.Plug:
                    type = SourceType.Plug;
                    break;
                case pbSourceAudioType.Radio:
                    type = SourceType.Radio;
                    break;
                case pbSourceAudioType.Tape:
                    type = SourceType.Tape;
                    break;
                case pbSourceAudioType.Priorityinput:
                    type = SourceType.PriorityInput;
                    break;
            }
            return type;
        }

        #region Armonia To Server
        /// <summary>
        /// Version is always the string "1", and Redundancy is written only when present. Knobs are
        /// written from me.Knobs. Every collection on the status object must be non-null, and any
        /// element conversion that throws means no message is returned.
        /// </summary>
        public static pbConfiguration ToServerProtobuf(this ConfigurationStatus me)
        {
            var result = new pbConfiguration
                         {
                             EventPort = me.EventPort,
                             Version = "1",
                             Id = me.Id,
                             VersionId = me.VersionId,
                             Redundancy = me.Redundancy?.ToServerProtobuf()
                         };

            result.Speakers.AddRange(me.Speakers.Select(x => x.ToServerProtobuf()));
            result.Zones.AddRange(me.Zones.Select(x => x.ToServerProtobuf()));
            result.SubZones.AddRange(me.SubZones.Select(x => x.ToServerProtobuf()));
            result.Sources.AddRange(me.Sources.Select(x => x.ToServerProtobuf()));
            result.EventsHandlers.AddRange(me.Handlers.Select(x => x.ToServerProtobuf()));
            result.EventsTriggers.AddRange(me.Triggers.Select(x => x.ToServerProtobuf()));
            result.Devices.AddRange(me.Devices.Select(x => x.ToServerProtobuf()));
            result.Knobs.AddRange(me.Knobs.Select(x => x.ToServerProtobuf()));
            result.WallMountDevices.AddRange(me.TouchPanels.Select(x => x.ToServerProtobuf()));
            result.ViewHostDevices.AddRange(me.ViewsHosts.Select(x => x.ToServerProtobuf()));
            result.VersoDevices.AddRange(me.VersoDevices.Select(x => x.ToServerProtobuf()));

            return result;
        }

        /// <summary>
        /// Select keeps list order, so each entry keeps its position in Priorities.
        /// </summary>
        public static pbRedundancy ToServerProtobuf(this RedundancyStatus me)
        {
            var result = new pbRedundancy();

            result.Priorities.AddRange(me.Priority.Select(x => x.ToServerProtobuf()));

            return result;
        }

        /// <summary>
        /// Mirror of the read switch; the same four server types, and any other value throws.
        /// </summary>
        public static pbRedundancyServerType ToServerProtobuf(this RedundancyServerType me)
        {
            pbRedundancyServerType type;
            switch (me)
            {
                case RedundancyServerType.ViewsHost:
                    type = pbRedundancyServerType.ViewsHost;
                    break;
                case RedundancyServerType.Wallmount:
                    type = pbRedundancyServerType.Wallmount;
                    break;
                case RedundancyServerType.Amplifier:
                    type = pbRedundancyServerType.Amplifier;
                    break;
                case RedundancyServerType.Verso:
                    type = pbRedundancyServerType.Verso;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(me), me, null);
            }
            return type;
        }

        /// <summary>
        /// Converts a single priority entry; its Type goes through the switch above, so an unmapped
        /// type aborts the whole redundancy block.
        /// </summary>
        public static pbRedundancyPriority ToServerProtobuf(this RedundancyPriorityStatus me) => new pbRedundancyPriority
        {
            Id = me.Id,
            Type = me.Type.ToServerProtobuf()
        };

        /// <summary>
        /// A knob carries only its event id, name and id; EventId is written to the message's Event
        /// field.
        /// </summary>
        public static pbKnob ToServerProtobuf(this KnobStatus me) => new pbKnob
        {
            Event = me.EventId,
            Name = me.Name,
            Id = me.Id
        };

        /// <summary>
        /// A new DeviceMatch is always created, even when SerialNumber is null, so the read side
        /// can always dereference it.
        /// </summary>
        public static pbWallMountDevice ToServerProtobuf(this TouchPanelStatus me) => new pbWallMountDevice
        {
            Id = me.Id,
            Name = me.Name,
            Model = me.Model,
            ViewId = me.ViewId,
            DeviceMatch = new pbDeviceMatch
                          {
                              SerialNumber = me.SerialNumber
                          },
            MinimumFirmwareVersion = me.MinFirmwareVersion
        };

        /// <summary>
        /// Same pattern as the wall-mount conversion, without a ViewId.
        /// </summary>
        public static pbViewHostDevice ToServerProtobuf(this ViewsHostStatus me) => new pbViewHostDevice
        {
            Id = me.Id,
            Name = me.Name,
            Model = me.Model,
            DeviceMatch = new pbDeviceMatch
            {
                SerialNumber = me.SerialNumber
            },
            MinimumFirmwareVersion = me.MinFirmwareVersion
        };

        /// <summary>
        /// Same pattern as the view-host conversion; the serial number is always wrapped in a new
        /// DeviceMatch.
        /// </summary>
        public static pbVersoDevice ToServerProtobuf(this VersoStatus me) => new pbVersoDevice
        {
            Id = me.Id,
            Name = me.Name,
            Model = me.Model,
            DeviceMatch = new pbDeviceMatch
            {
                SerialNumber = me.SerialNumber
            },
            MinimumFirmwareVersion = me.MinFirmwareVersion
        };

        /// <summary>
        /// Actions are converted and appended in list order; an action with an unmapped type throws
        /// and no handler is produced.
        /// </summary>
        public static pbEventsHandler ToServerProtobuf(this EventHandlerStatus me)
        {
            var result = new pbEventsHandler
                         {
                             Event = me.EventId
                         };

            result.Actions.AddRange(me.Actions.Select(x => x.ToServerProtobuf()));

            return result;
        }

        /// <summary>
        /// StaticParams are passed through unchanged, while each event parameter is converted so
        /// that its formula and arguments are mapped.
        /// </summary>
        public static pbAction ToServerProtobuf(this EventHandlerStatus.EventActionStatus me)
        {
            var action = new pbAction
                         {
                             ActionType = me.Type.ToServerProtobuf()
                         };

            action.StaticParams.AddRange(me.StaticParams);
            action.EventParameters.AddRange(me.EventParams.Select(x => x.ToServerProtobuf()));

            return action;
        }

        /// <summary>
        /// FormulaParams go through the EventFormulaParamStatus overload through the method group,
        /// which throws for values that are not int, uint, float or double.
        /// </summary>
        public static pbEventParam ToServerProtobuf(this EventHandlerStatus.EventParamStatus me)
        {
            var result = new pbEventParam
                         {
                             Param = me.Param,
                             Formula = me.Formula.ToServerProtobuf()
                         };

            result.FormulaParams.AddRange(me.FormulaParams.Select(ToServerProtobuf));

            return result;
        }

        /// <summary>
        /// Reverse of the handler formula read; PassThrough is sent as the server value
        /// Passtrought.
        /// </summary>
        public static pbFormulaHandlerType ToServerProtobuf(this EventHandlerStatus.EventParamStatus.FormulaHandlerType me)
        {
            switch (me)
            {
                case EventHandlerStatus.EventParamStatus.FormulaHandlerType.PassThrough:
                    return pbFormulaHandlerType.Passtrought;
                case EventHandlerStatus.EventParamStatus.FormulaHandlerType.RescaleGain:
                    return pbFormulaHandlerType.RescaleGain;
                default:
                    throw new ArgumentOutOfRangeException(nameof(me), me, null);
            }
        }

        /// <summary>
        /// Mirror of the read switch; both must list the same ten action types.
        /// </summary>
        public static pbActionType ToServerProtobuf(this EventHandlerStatus.EventActionStatus.ActionType me)
        {
            switch (me)
            {
                case EventHandlerStatus.EventActionStatus.ActionType.ActivateSourceByPriority:
                    return pbActionType.ActiontypeActivatesourcepriority;
                case EventHandlerStatus.EventActionStatus.ActionType.ActivateSource:
                    return pbActionType.ActiontypeActivatesource;
                case EventHandlerStatus.EventActionStatus.ActionType.ZoneGain:
                    return pbActionType.ActiontypeZonegain;
                case EventHandlerStatus.EventActionStatus.ActionType.SourceGain:
                    return pbActionType.ActiontypeSourcegain;
                case EventHandlerStatus.EventActionStatus.ActionType.ActivateScene:
                    return pbActionType.ActiontypeScenesel;
                case EventHandlerStatus.EventActionStatus.ActionType.SourceMute:
                    return pbActionType.ActiontypeSourcemute;
                case EventHandlerStatus.EventActionStatus.ActionType.ZoneMute:
                    return pbActionType.ActiontypeZonemute;
                case EventHandlerStatus.EventActionStatus.ActionType.Standby:
                    return pbActionType.ActiontypeStandby;
                case EventHandlerStatus.EventActionStatus.ActionType.ForcedStandby:
                    return pbActionType.ActiontypeForcedstandby;
                case EventHandlerStatus.EventActionStatus.ActionType.SubZoneGain:
                    return pbActionType.ActiontypeSubzonegain;
                default:
                    throw new ArgumentOutOfRangeException(nameof(me), me, null);
            }
        }

        /// <summary>
        /// Timing fields and Device are copied with no conversion, the reverse of the trigger read.
        /// </summary>
        public static pbEventsTrigger ToServerProtobuf(this EventTriggerStatus me)
        {
            var result = new pbEventsTrigger
                         {
                             Event = me.EventId,
                             ResendTime = me.ResendTime,
                             FilterTime = me.FilterTime,
                             MinTime = me.MinTime,
                             Device = me.Device
                         };
            result.Params.AddRange(me.Params.Select(x => x.ToServerProtobuf()));

            return result;
        }

        /// <summary>
        /// HwInputIds are assigned as an array snapshot, while formula arguments are converted and
        /// appended; HwInputIds must be non-null.
        /// </summary>
        public static pbParam ToServerProtobuf(this EventTriggerStatus.EventParamStatus me)
        {
            var param = new pbParam
                        {
                            HwInputIds = me.HwInputIds.ToArray(),
                            ResendThreshold = me.ResendThreshold,
                            Formula = me.Formula.ToServerProtobuf()
                        };
            param.FormulaParams.AddRange(me.FormulaParams.Select(x => x.ToServerProtobuf()));

            return param;
        }

        /// <summary>
        /// Tests types in the order int, uint, float, double. A double is narrowed into F, so it
        /// reads back as a float: Value = 0.5d is sent as F = 0.5f and returns as a boxed float
        /// 0.5f. Null, long, string or any other type reaches the final branch and throws, even a
        /// long such as 5L whose value would fit.
        /// </summary>
        public static pbFormulaParam ToServerProtobuf(this EventFormulaParamStatus me)
        {
            var result = new pbFormulaParam();

            if (me.Value is int i)
            {
                result.I = i;
            }
            else if (me.Value is uint ui)
            {
                result.U = ui; 
            }
            else if (me.Value is float f)
            {
                result.F = f;
            }
            else if (me.Value is double d)
            {
                result.F = (float) d;
            }
            else
            {
                throw new InvalidCastException("Value format not allowed");
            }

            return result;
        }

        /// <summary>
        /// Mirror of the trigger formula read, None included; any other value throws.
        /// </summary>
        public static pbFormulaTriggerType ToServerProtobuf(this EventTriggerStatus.EventParamStatus.FormulaType me)
        {
            switch (me)
            {
                case EventTriggerStatus.EventParamStatus.FormulaType.LinearScale:
                    return pbFormulaTriggerType.LinearScale;
                case EventTriggerStatus.EventParamStatus.FormulaType.ToInt:
                    return pbFormulaTriggerType.ToInt;
                case EventTriggerStatus.EventParamStatus.FormulaType.ToUint:
                    return pbFormulaTriggerType.ToUint;
                case EventTriggerStatus.EventParamStatus.FormulaType.FromdbScale:
                    return pbFormulaTriggerType.FromdbScale;
                case EventTriggerStatus.EventParamStatus.FormulaType.Compare:
                    return pbFormulaTriggerType.Compare;
                case EventTriggerStatus.EventParamStatus.FormulaType.None:
                    return pbFormulaTriggerType.None;
                default:
                    throw new ArgumentOutOfRangeException(nameof(me), me, null);
            }
        }

        /// <summary>
        /// Speakers must be non-null because ToArray is called on it directly, while the two
        /// available-channel lists may be null and stay null in the message. The serial number is
        /// wrapped in a new AmplifierMatch.
        /// </summary>
        public static pbDevice ToServerProtobuf(this DeviceStatus me)
        {
            var device = new pbDevice
                         {
                             Id = me.Id,
                             AmplifierMatch = new pbDeviceMatch
                                              {
                                                  SerialNumber = me.SerialNumber
                                              },
                             Model = me.Model,
                             Name = me.Name,
                             IsDante = me.IsDante,
                             IsAES67 = me.IsAES67,
                             Speakers = me.Speakers.ToArray(),
                             availableSourceChannels = me.AvailableSourceChannels?.ToArray(),
                             availableTxRetrasmitChannels = me.AvailableTxTransmitterChannels?.ToArray(),
                             MinimumFirmwareVersion = me.MinFirmwareVersion
                         };
            device.Sources.AddRange(me.Sources.Select(x => x.ToServerProtobuf()));

            return device;
        }

        /// <summary>
        /// Type goes through whichever ToServerProtobuf overload matches the property's type, so an
        /// unmapped or null format throws.
        /// </summary>
        public static pbDeviceSource ToServerProtobuf(this DeviceSourceStatus me) => new pbDeviceSource
        {
            Id = me.Id,
            Type = me.Type.ToServerProtobuf() 
        };

        /// <summary>
        /// The child lists are converted through method groups, with the overload picked by element
        /// type; the order of the AddRange calls does not matter, since each fills a separate
        /// field.
        /// </summary>
        public static pbScene ToServerProtobuf(this SceneStatus me)
        {
            var scene = new pbScene
            {
                Id = me.Id,
                Name = me.Name,
                Index = me.Index
            };

            scene.Zones.AddRange(me.Zones.Select(ToServerProtobuf));
            scene.Speakers.AddRange(me.Speakers.Select(ToServerProtobuf));
            scene.Sources.AddRange(me.Sources.Select(ToServerProtobuf));
            scene.SubZones.AddRange(me.SubZones.Select(ToServerProtobuf));

            return scene;
        }

        /// <summary>
        /// Gain is narrowed to float, so a value like 0.1 comes back through ToArmonia as about
        /// 0.100000001 rather than exactly 0.1.
        /// </summary>
        public static pbSceneSource ToServerProtobuf(this SourceSceneStatus me)
        {
            var source = new pbSceneSource
            {
                Mute = me.Mute,
                Gain = (float)me.Gain,
                Id = me.SourceId
            };

            source.Filters.AddRange(me.Filters.Select(ToServerProtobuf));

            return source;
        }

        /// <summary>
        /// Gain and Delay are both narrowed to float, so small differences after the round trip are
        /// expected.
        /// </summary>
        public static pbSceneSpeaker ToServerProtobuf(this SpeakerSceneStatus me) => new pbSceneSpeaker
        {
            Mute = me.Mute,
            Gain = (float)me.Gain,
            Delay = (float)me.Delay,
            Polarity = me.Polarity,
            Id = me.SpeakerId
        };

        /// <summary>
        /// Only the gain and the id are sent; Gain is narrowed to float like the other scene gains.
        /// </summary>
        public static pbSceneSubZone ToServerProtobuf(this SubZoneSceneStatus me) => new pbSceneSubZone
        {
            Gain = (float)me.Gain,
            Id = me.SubZoneId
        };

        /// <summary>
        /// Speakers must be non-null here, although the read side turns a null list into an empty
        /// one; both gain limits are narrowed to float.
        /// </summary>
        public static pbSubZone ToServerProtobuf(this SubZoneStatus me) => new pbSubZone
        {
            Name = me.Name,
            Speakers = me.Speakers.ToArray(),
            Id = me.Id,
            GainLimitsEnable = me.GainLimitsEnable,
            MaxGainLimit = (float)me.MaxGainLimit,
            MinGainLimit = (float)me.MinGainLimit
        };
        
        /// <summary>
        /// The priority list comes from GetActiveSourceByPriorityCloneOrDefault and is copied with
        /// ToArray, so the message holds its own array and never shares the status object's list.
        /// </summary>
        public static pbSceneZone ToServerProtobuf(this ZoneSceneStatus me)
        {
            var zone = new pbSceneZone
            {
                Mute = me.Mute,
                activeSource = me.ActiveSource,
                Gain = (float)me.Gain,
                Id = me.ZoneId,
                activeSourceByPriorities = me.GetActiveSourceByPriorityCloneOrDefault().ToArray()
            };

            zone.Filters.AddRange(me.Filters.Select(ToServerProtobuf));

            return zone;
        }

        /// <summary>
        /// All three id lists must be non-null, since ToArray is called on each directly; the read
        /// side is more tolerant and turns null lists into empty ones.
        /// </summary>
        public static pbZone ToServerProtobuf(this ZoneStatus me) => new pbZone
        {
            Name = me.Name,
            availableSources = me.AvailableSources.ToArray(),
            Speakers = me.Speakers.ToArray(),
            Id = me.Id,
            GainLimitsEnable = me.GainLimitsEnable,
            MaxGainLimit = (float)me.MaxGainLimit,
            MinGainLimit = (float)me.MinGainLimit,
            SubZones = me.SubZones.ToArray()
        };

        /// <summary>
        /// Multichannel behavior is copied as it is; mono and stereo behaviors go through the
        /// switches below and throw on unmapped values.
        /// </summary>
        public static pbSpeaker ToServerProtobuf(this SpeakerStatus me) => new pbSpeaker
        {
            sourcesBehaviorMultichannels = me.SourcesBehaviorMultichannels,
            sourcesBehaviorMono = me.SourcesBehaviorMono.ToServerProtobuf(),
            sourcesBehaviorStereo = me.SourcesBehaviorStereo.ToServerProtobuf(),
            Index = me.Index,
            Id = me.Id,
            Name = me.Name,
            Ways = me.WaysCount
        };

        /// <summary>
        /// Mirror of the mono read switch; only MonoO and MonoM are accepted.
        /// </summary>
        public static SourcesBehaviorMonoEnum ToServerProtobuf(this SpeakerMonoSourceEnum me)
        {
            switch (me)
            {
                case SpeakerMonoSourceEnum.MonoO:
                    return SourcesBehaviorMonoEnum.MonoO;
                case SpeakerMonoSourceEnum.MonoM:
                    return SourcesBehaviorMonoEnum.MonoM;
                default:
                    throw new ArgumentOutOfRangeException(nameof(me), me, null);
            }
        }

        /// <summary>
        /// Mirror of the stereo read switch; only the four listed values are accepted.
        /// </summary>
        public static SourcesBehaviorStereoEnum ToServerProtobuf(this SpeakerStereoSourceEnum me)
        {
            switch (me)
            {
                case SpeakerStereoSourceEnum.StereoO:
                    return SourcesBehaviorStereoEnum.StereoO;
                case SpeakerStereoSourceEnum.StereoL:
                    return SourcesBehaviorStereoEnum.StereoL;
                case SpeakerStereoSourceEnum.StereoR:
                    return SourcesBehaviorStereoEnum.StereoR;
                case SpeakerStereoSourceEnum.StereoM:
                    return SourcesBehaviorStereoEnum.StereoM;
                default:
                    throw new ArgumentOutOfRangeException(nameof(me), me, null);
            }
        }

        /// <summary>
        /// Type, Kind and Icon go through their converters, which may be the nullable overloads
        /// below; a null Type or Kind throws, while a null Icon does not throw in its null-handling
        /// step.
        /// </summary>
        public static pbSource ToServerProtobuf(this SourceStatus me)
        {
            var source = new pbSource
                         {
                             Id = me.Id,
                             Name = me.Name,
                             Transmitter = me.Transmitter,
                             Type = me.Type.ToServerProtobuf(),
                             Kind = me.Kind.ToServerProtobuf(),
                             AudioType = me.Icon.ToServerProtobuf(),
                             IsHidden = me.IsHidden
                         };
            source.Channels.AddRange(me.Channels.Select(x => x.ToServerProtobuf()));

            return source;
        }

        /// <summary>
        /// The names cross back over: SourceId goes to Id and DanteName to Source.
        /// </summary>
        public static pbSourceChannel ToServerProtobuf(this SourceStatus.SourceChannelStatus me) => new pbSourceChannel
        {
            Id = me.SourceId,
            Source = me.DanteName
        };

        /// <summary>
        /// A null format throws ArgumentNullException instead of falling back to a default; a value
        /// is passed on to the non-null switch.
        /// </summary>
        public static pbSourceType ToServerProtobuf(this SourceFormat? me)
        {
            if (me == null)
            {
                throw new ArgumentNullException(nameof(me));
            }
            return me.Value.ToServerProtobuf();
        }

        /// <summary>
        /// Aes3 and Aes3E both become Aes3, so the two cannot be told apart once sent.
        /// </summary>
        public static pbSourceType ToServerProtobuf(this SourceFormat me)
        {
            switch (me)
            {
                case SourceFormat.Dante:
                    return pbSourceType.Dante;
                case SourceFormat.Aes67:
                    return pbSourceType.Aes67;
                case SourceFormat.Aes3:
                    return pbSourceType.Aes3;
                case SourceFormat.Aes3E:
                    return pbSourceType.Aes3;
                case SourceFormat.Analog:
                    return pbSourceType.Analog;
                default:
                    throw new ArgumentOutOfRangeException(nameof(me), me, null);
            }
        }

        /// <summary>
        /// As with the format, a null channel layout throws ArgumentNullException rather than
        /// picking a default.
        /// </summary>
        public static pbSourceKind ToServerProtobuf(this SourceChannelsTypeEnum? me)
        {
            if (me == null)
            {
                throw new ArgumentNullException(nameof(me));
            }
            return me.Value.ToServerProtobuf();
        }

        /// <summary>
        /// Mono and MonoS share one case and are both sent as Mono; the read side always returns
        /// Mono.
        /// </summary>
        public static pbSourceKind ToServerProtobuf(this SourceChannelsTypeEnum me)
        {
            switch (me)
            {
                case SourceChannelsTypeEnum.Mono:
                case SourceChannelsTypeEnum.MonoS:
                    return pbSourceKind.Mono;
                case SourceChannelsTypeEnum.Stereo:
                    return pbSourceKind.Stereo;
                case SourceChannelsTypeEnum.NSource:
                    return pbSourceKind.Nsource;
                default:
                    throw new ArgumentOutOfRangeException(nameof(me), me, null);
            }
        }

        /// <summary>
        /// Unlike the other nullable overloads, null does not throw here: GetValueOrDefault gives
        /// the enum's zero value, which then goes through the switch below and throws only if zero
        /// is not one of its cases.
        /// </summary>
        public static pbSourceAudioType ToServerProtobuf(this SourceType? me) => me.GetValueOrDefault().ToServerProtobuf();

        /// <summary>
        /// Nine-value mapping; it mirrors the audio-type read, but here unmapped values throw
        /// instead of becoming Generic.
        /// </summary>
        public static pbSourceAudioType ToServerProtobuf(this SourceType me)
        {
            switch (me)
            {
                case SourceType.Generic:
                    return pbSourceAudioType.Generic;
                case SourceType.Cd:
                    return pbSourceAudioType.Cd;
                case SourceType.Cloudmusic:
                    return pbSourceAudioType.Cloudmusic;
                case SourceType.Mic:
                    return pbSourceAudioType.Mic;
                case SourceType.Mixingconsole:
                    return pbSourceAudioType.Mixingconsole;
                case SourceType.Plug:
                    return pbSourceAudioType.Plug;
                case SourceType.Radio:
                    return pbSourceAudioType.Radio;
                case SourceType.Tape:
                    return pbSourceAudioType.Tape;
                case SourceType.PriorityInput:
                    return pbSourceAudioType.Priorityinput;
                default:
                    throw new ArgumentOutOfRangeException(nameof(me), me, null);
            }
        }

        /// <summary>
        /// Frequency, Gain, Q and Slope are all narrowed to float; Index and Enable are copied as
        /// they are.
        /// </summary>
        public static pbFilters ToServerProtobuf(this IirFilterStatus me) => new pbFilters
        {
            Index = me.Index,
            Frequency = (float)me.Frequency,
            Gain = (float)me.Gain,
            Q = (float)me.Q,
            Slope = (float)me.Slope,
            Type = me.Type.ToServerProtobuf(),
            Enable = me.Enable
        };

        /// <summary>
        /// Mirror of the EQ read switch; the same five filter shapes, and any other value throws.
        /// </summary>
        public static pbEQType ToServerProtobuf(this ParametricFilterType type)
        {
            switch (type)
            {
                case ParametricFilterType.Peaking:
                    return pbEQType.Peaking;
                case ParametricFilterType.LowShelving:
                    return pbEQType.LowShelving;
                case ParametricFilterType.HighShelving:
                    return pbEQType.HighShelving;
                case ParametricFilterType.LowPass:
                    return pbEQType.LowPass;
                case ParametricFilterType.HighPass:
                    return pbEQType.HighPass;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        #endregion
        #endregion
    }
}
