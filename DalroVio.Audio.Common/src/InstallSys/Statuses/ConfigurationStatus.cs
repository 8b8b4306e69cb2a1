using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using DalroVio.Entities.Enums;
using DalroVio.Extensions;
using DalroVio.Interfaces;

namespace DalroVio.Audio.Common.InstallSys.Statuses
{
    [ProtoContract]
    public class ConfigurationStatus : ICloneable<ConfigurationStatus>
    {
        [ProtoMember(1)]
        public string Id { get; set; }
        [ProtoMember(3)]
        public List<SpeakerStatus> Speakers { get; set; }
        [ProtoMember(5)]
        public List<SourceStatus> Sources { get; set; }
        [ProtoMember(7)]
        public List<EventHandlerStatus> Handlers { get; set; }
        [ProtoMember(9)]
        public List<EventTriggerStatus> Triggers { get; set; }
        [ProtoMember(10)]
        public List<ZoneStatus> Zones { get; set; }
        [ProtoMember(12)]
        public List<DeviceStatus> Devices { get; set; }
        [ProtoMember(13)]
        public List<KnobStatus> Knobs { get; set; }
        [ProtoMember(15)]
        public List<TouchPanelStatus> TouchPanels { get; set; }
        [ProtoMember(16)]
        public List<ViewsHostStatus> ViewsHosts { get; set; }
        [ProtoMember(17)]
        public List<VersoStatus> VersoDevices { get; set; }
        [ProtoMember(18)]
        public RedundancyStatus Redundancy { get; set; }
        [ProtoMember(19)]
        public List<SubZoneStatus> SubZones { get; set; }

        // Field 19 is SubZones'; this obsolete list takes the next free number (one number cannot hold both).
        [Obsolete("Try get this value from specific device and not from here.")]
        [ProtoMember(21)]
        public List<uint> AvailableTxTransmitterChannels { get; set; }

        [Obsolete("Try get this value from specific device and not from here.")]
        [ProtoMember(20)]
        public List<uint> AvailableSourceChannels { get; set; }

        [ProtoMember(100)]
        public bool DeployWithServer { get; set; }

        [Obsolete("Tather try get this value from CM side if it necessary.")]
        [ProtoMember(200)]
        public uint EventPort { get; set; }

        [ProtoMember(255)]
        public string VersionId { get; set; }

#if !AngularBuild
        public bool LayoutEquals(ConfigurationStatus other, bool checkSpeakerRouting = false, bool checkSourceChannels = false, bool checkZoneSources = false)
        {
            if (Id != other.Id)
                return false;

            if (Speakers.Count != other.Speakers.Count ||
                Sources.Count != other.Sources.Count ||
                Zones.Count != other.Zones.Count ||
                Triggers.Count != other.Triggers.Count ||
                Handlers.Count != other.Handlers.Count ||
                TouchPanels.Count != other.TouchPanels.Count ||
                ViewsHosts.Count != other.ViewsHosts.Count ||
                VersoDevices.Count != other.VersoDevices.Count ||
                SubZones.Count != other.SubZones.Count)
                return false;

            if (Redundancy != null && other.Redundancy != null)
            {
                if(Redundancy.Priority.Count != other.Redundancy.Priority.Count)
                    return false;
                for (int i = 0; i < Redundancy.Priority.Count; i++)
                {
                    var priority = Redundancy.Priority[i];
                    var priorityOther = other.Redundancy.Priority[i];
                    if (priority.Id != priorityOther.Id || priority.Type != priorityOther.Type)
                        return false;
                }
            }
            else if ((Redundancy?.Priority.Count ?? 0) != (other.Redundancy?.Priority.Count ?? 0))
                return false;
            if (!Speakers.Select(x => x.Id).ContainsAll(other.Speakers.Select(x => x.Id)))
                return false;
            if (!Sources.Select(x => x.Id).ContainsAll(other.Sources.Select(x => x.Id)))
                return false;
            if (!Triggers.Select(x => x.EventId).ContainsAll(other.Triggers.Select(x => x.EventId)))
                return false;
            if (!Handlers.Select(x => x.EventId).ContainsAll(other.Handlers.Select(x => x.EventId)))
                return false;

            foreach (var zone in Zones)
            {
                var otherZone = other.Zones.FirstOrDefault(x => x.Id == zone.Id);
                if (otherZone == null || zone.Speakers.Count != otherZone.Speakers.Count)
                    return false;
                if (checkZoneSources)
                {
                    if (zone.AvailableSources.Count != otherZone.AvailableSources.Count || !zone.AvailableSources.ContainsAll(otherZone.AvailableSources))
                        return false;
                }
                if (!zone.Speakers.ContainsAll(otherZone.Speakers))
                    return false;
            }

            foreach (var subZone in SubZones)
            {
                var otherSubZone = other.SubZones.FirstOrDefault(x => x.Id == subZone.Id);
                if (otherSubZone == null || subZone.Speakers.Count != otherSubZone.Speakers.Count)
                    return false;
                if (!subZone.Speakers.ContainsAll(otherSubZone.Speakers))
                    return false;
            }

            if (checkSourceChannels)
            {
                foreach (var source in Sources)
                {
                    var otherSource = other.Sources.FirstOrDefault(x => x.Id == source.Id);
                    if (otherSource == null || source.Channels.Count != otherSource.Channels.Count)
                        return false;
                    for (int i = 0; i < source.Channels.Count; i++)
                    {
                        var ch = source.Channels[i];
                        var otherCh = otherSource.Channels[i];
                        if ((ch.DanteName ?? string.Empty) != (otherCh.DanteName ?? string.Empty) || ch.SourceId != otherCh.SourceId)
                            return false;
                    }
                }
            }

            if (checkSpeakerRouting)
            {
                foreach (var speaker in Speakers)
                {
                    var otherSpeaker = other.Speakers.FirstOrDefault(x => x.Id == speaker.Id);
                    if (otherSpeaker == null)
                        return false;
                    if (speaker.SourcesBehaviorMono != otherSpeaker.SourcesBehaviorMono ||
                        speaker.SourcesBehaviorStereo != otherSpeaker.SourcesBehaviorStereo ||
                        speaker.SourcesBehaviorMultichannels != otherSpeaker.SourcesBehaviorMultichannels)
                        return false;
                }
            }

            foreach (var touchPanel in TouchPanels)
            {
                var otherTouchPanel = other.TouchPanels.FirstOrDefault(t => t.Id == touchPanel.Id);
                if (otherTouchPanel == null)
                    return false;

                if (touchPanel.Name != otherTouchPanel.Name || touchPanel.SerialNumber != otherTouchPanel.SerialNumber || touchPanel.ViewId != otherTouchPanel.ViewId)
                    return false;
            }

            foreach (var viewHost in ViewsHosts)
            {
                var otherViewHost = other.ViewsHosts.FirstOrDefault(t => t.Id == viewHost.Id);
                if (otherViewHost == null)
                    return false;

                if (viewHost.Name != otherViewHost.Name || viewHost.SerialNumber != otherViewHost.SerialNumber)
                    return false;
            }

            foreach (var verso in VersoDevices)
            {
                var otherVerso = other.VersoDevices.FirstOrDefault(t => t.Id == verso.Id);
                if (otherVerso == null)
                    return false;

                if (verso.Name != otherVerso.Name || verso.SerialNumber != otherVerso.SerialNumber)
                    return false;
            }

            return true;
        }
#endif

        public bool NeedsServerfullDeploy()
        {
            return TouchPanels?.Count > 0 || ViewsHosts?.Count > 0 || VersoDevices?.Count > 0;
        }

        public static ConfigurationStatus ToMergedConfiguration(List<ConfigurationStatus> configs)
        {
            var zones = new List<ZoneStatus>();
            var speakers = new List<SpeakerStatus>();
            var sources = new List<SourceStatus>();
            var triggers = new List<EventTriggerStatus>();
            var handlers = new List<EventHandlerStatus>();
            var devices = new List<DeviceStatus>();
            var knobs = new List<KnobStatus>();
            var touchPanels = new List<TouchPanelStatus>();
            var viewHosts = new List<ViewsHostStatus>();
            var verso = new List<VersoStatus>();
            var subZones = new List<SubZoneStatus>();

            foreach (var config in configs)
            {
                foreach (var zone in config.Zones)
                {
                    var thisZone = zones.FirstOrDefault(x => x.Id == zone.Id);
                    if (thisZone == null)
                        zones.Add(zone.Clone());
                    else
                    {
                        thisZone.Speakers.AddRangeIfNotExist(zone.Speakers);
                        thisZone.AvailableSources.AddRangeIfNotExist(zone.AvailableSources);
                    }
                }

                foreach (var subZone in config.SubZones)
                {
                    var thisSubZone = subZones.FirstOrDefault(x => x.Id == subZone.Id);
                    if (thisSubZone == null)
                        subZones.Add(subZone.Clone());
                    else
                    {
                        thisSubZone.Speakers.AddRangeIfNotExist(subZone.Speakers);
                    }
                }

                foreach (var source in config.Sources)
                {
                    var thisSource = sources.FirstOrDefault(x => x.Id == source.Id);
                    if (thisSource == null)
                        sources.Add(source.Clone());
                }

                foreach (var speaker in config.Speakers)
                {
                    var thisSpeaker = speakers.FirstOrDefault(x => x.Id == speaker.Id);

                    if (thisSpeaker == null)
                        speakers.Add(speaker.Clone());
                }

                foreach (var trigger in config.Triggers)
                {
                    var thisTrigger = triggers.FirstOrDefault(x => x.EventId == trigger.EventId);
                    if (thisTrigger == null)
                        triggers.Add(trigger.Clone());
                }

                foreach (var handler in config.Handlers)
                {
                    var thisHandler = handlers.FirstOrDefault(x => x.EventId == handler.EventId);
                    if (thisHandler == null)
                        handlers.Add(handler.Clone());
                    else
                    {
                        for (int i = 0; i < thisHandler.Actions.Count; i++)
                        {
                            var action = handler.Actions[i];
                            var thisAction = thisHandler.Actions[i];

                            if (!thisAction.IsForAllDevices())
                                thisAction.StaticParams.AddRangeIfNotExist(action.StaticParams);
                        }
                    }
                }

                foreach (var touchPanel in config.TouchPanels)
                {
                    var thisTouchPanel = touchPanels.FirstOrDefault(x => x.Id == touchPanel.Id);
                    if (thisTouchPanel == null)
                        touchPanels.Add(touchPanel.Clone());
                }

                foreach (var viewsHost in config.ViewsHosts)
                {
                    var thisViewsHost = viewHosts.FirstOrDefault(x => x.Id == viewsHost.Id);
                    if (thisViewsHost == null)
                        viewHosts.Add(viewsHost.Clone());
                }

                foreach (var v in config.VersoDevices)
                {
                    var thisVerso = verso.FirstOrDefault(x => x.Id == v.Id);
                    if (thisVerso == null)
                        verso.Add(v.Clone());
                }
            }

            return new ConfigurationStatus
            {
                Id = configs[0].Id,
                VersionId = configs[0].VersionId,
                EventPort = configs[0].EventPort,
                Sources = sources,
                Speakers = speakers,
                Devices = devices,
                Handlers = handlers,
                Triggers = triggers,
                Zones = zones,
                Knobs = knobs,
                TouchPanels = touchPanels,
                ViewsHosts = viewHosts,
                VersoDevices = verso,
                SubZones = subZones
            };
        }

        public ConfigurationStatus ToSplittedConfiguration(uint deviceId)
        {
            var device = Devices?.FirstOrDefault(x => x.Id == deviceId);
            if (device == null)
                return null;

            var speakers = Speakers.Where(x => device.Speakers.Contains(x.Id)).Select(x => x.Clone()).ToList();
            var zones = Zones.Where(x => speakers.Any(s => x.Speakers.Contains(s.Id))).Select(x => x.Clone()).ToList();
            var subZones = SubZones.Where(x => speakers.Any(s => x.Speakers.Contains(s.Id))).Select(x => x.Clone()).ToList();
            var sources = Sources.SelectWhere<SourceStatus, SourceStatus>((SourceStatus x, out SourceStatus y) =>
            {
                var s = device.Sources.FirstOrDefault(s => s.Id == x.Id);
                if (s != null)
                {
                    y = x.Clone();
                    y.Type = s.Type;
                    return true;
                }
                else if((device.IsDante && x.Type == 0) || (device.IsAES67 && x.Type == SourceFormat.AudioVideoBridging))
                {
                    if (zones.Any(z => z.AvailableSources.Contains(x.Id)))
                    {
                        y = x.Clone();
                        if (y.Kind == SourceChannelsTypeEnum.Stereo && y.Channels.Count == 2)
                            y.Channels.RemoveAt(1);
                        return true;
                    }
                }

                y = null;
                return false;
            }).ToList();

            var channelsUsed = speakers.Select(x => x.SourcesBehaviorMultichannels).Where(x => x != 0).ToList().Distinct().ToList();
            channelsUsed.Sort();

            foreach (var source in sources.Where(x => x.Kind == SourceChannelsTypeEnum.Matrix).ToList())
            {
                var cToBeRemoved = new List<SourceStatus.SourceChannelStatus>();
                for (uint i = 0; i < source.Channels.Count; i++)
                {
                    if (!channelsUsed.Contains(i + 1))
                        cToBeRemoved.Add(source.Channels[(int)i]);
                }

                source.Channels.RemoveRange(cToBeRemoved);

                if (source.Channels.Count == 0)
                    sources.Remove(source);
            }

            //fix channels of matrix sources broadcast in zones
            for (int i = 0; i < channelsUsed.Count; i++)
            {
                var k = channelsUsed[i];
                foreach(var speaker in speakers.Where(x => x.SourcesBehaviorMultichannels == k).ToList())
                {
                    speaker.SourcesBehaviorMultichannels = (uint)(i + 1);
                }
            }

            foreach (var zone in zones)
            {
                zone.AvailableSources.RemoveAll(x => sources.All(s => s.Id != x));
                zone.Speakers.RemoveAll(x => speakers.All(s => s.Id != x));
                zone.SubZones.RemoveAll(x => subZones.All(s => s.Id != x));
            }

            foreach (var subZone in subZones)
            {
                subZone.Speakers.RemoveAll(x => speakers.All(s => s.Id != x));
            }

            var triggers = Triggers.Where(x => x.Device == deviceId).Select(x => x.Clone()).ToList();
            var handlers = Handlers.SelectWhere<EventHandlerStatus, EventHandlerStatus>((EventHandlerStatus x, out EventHandlerStatus y) =>
            {
                if (x.Actions.Any(a =>
                {
                    if (a.IsForAllDevices())
                        return true;
                    switch (a.Type)
                    {
                        case EventHandlerStatus.EventActionStatus.ActionType.SubZoneGain:
                            return subZones.Any(sz => a.StaticParams.Contains(sz.Id.ToString()));
                        case EventHandlerStatus.EventActionStatus.ActionType.ActivateSource:
                        case EventHandlerStatus.EventActionStatus.ActionType.ZoneGain:
                        case EventHandlerStatus.EventActionStatus.ActionType.ZoneMute:
                        case EventHandlerStatus.EventActionStatus.ActionType.ActivateSourceByPriority:
                            return zones.Any(z => a.StaticParams.Contains(z.Id.ToString()));
                        case EventHandlerStatus.EventActionStatus.ActionType.SourceGain:
                        case EventHandlerStatus.EventActionStatus.ActionType.SourceMute:
                            return sources.Any(src => a.StaticParams.Contains(src.Id.ToString()));
                        default:
                            return false;
                    }
                }))
                {
                    y = x.Clone();
                    foreach (var action in y.Actions.Where(a => !a.IsForAllDevices()))
                    {
                        switch (action.Type)
                        {
                            case EventHandlerStatus.EventActionStatus.ActionType.SubZoneGain:
                                action.StaticParams.RemoveAll(s => subZones.All(sz => sz.Id.ToString() != s));
                                break;
                            case EventHandlerStatus.EventActionStatus.ActionType.ActivateSource:
                            case EventHandlerStatus.EventActionStatus.ActionType.ZoneGain:
                            case EventHandlerStatus.EventActionStatus.ActionType.ZoneMute:
                                action.StaticParams.RemoveAll(s => zones.All(z => z.Id.ToString() != s));
                                break;
                            case EventHandlerStatus.EventActionStatus.ActionType.ActivateSourceByPriority:
                                var toBeRemoved = action.StaticParams.Take(action.StaticParams.Count - 1).Where(s => zones.All(z => z.Id.ToString() != s)).ToArray(); 
                                action.StaticParams.RemoveRange(toBeRemoved);

                                break;
                            case EventHandlerStatus.EventActionStatus.ActionType.SourceGain:
                            case EventHandlerStatus.EventActionStatus.ActionType.SourceMute:
                                action.StaticParams.RemoveAll(s => sources.All(src => src.Id.ToString() != s));
                                break;
                            default:
                                break;
                        }
                    }
                    return true;
                }
                else
                {
                    y = null;
                    return false;
                }
            }).ToList();

            var config = new ConfigurationStatus
            {
                Id = Id,
                VersionId = VersionId,
                EventPort = EventPort,
                Speakers = speakers,
                Sources = sources,
                Zones = zones,
                Handlers = handlers,
                Triggers = triggers,
                AvailableSourceChannels = device.AvailableSourceChannels,
                AvailableTxTransmitterChannels = device.AvailableTxTransmitterChannels,
                TouchPanels = new List<TouchPanelStatus>(),
                ViewsHosts = new List<ViewsHostStatus>(),
                VersoDevices = new List<VersoStatus>(),
                SubZones = subZones
            };

            return config;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        public ConfigurationStatus Clone()
        {
            var config =  new ConfigurationStatus
            {
                Id = Id,
                VersionId = VersionId,
                EventPort = EventPort,
            };

            config.Zones = Zones.Select(x => x.Clone()).ToList();
            config.Sources = Sources.Select(x => x.Clone()).ToList();
            config.Speakers = Speakers.Select(x => x.Clone()).ToList();
            config.Handlers = Handlers.Select(x => x.Clone()).ToList();
            config.Triggers = Triggers.Select(x => x.Clone()).ToList();
            config.Devices = Devices?.Select(x => x.Clone()).ToList() ?? new List<DeviceStatus>();
            config.Knobs = Knobs?.Select(x => x.Clone()).ToList() ?? new List<KnobStatus>();
            config.TouchPanels = TouchPanels?.Select(x => x.Clone()).ToList() ?? new List<TouchPanelStatus>();
            config.ViewsHosts = ViewsHosts?.Select(x => x.Clone()).ToList() ?? new List<ViewsHostStatus>();
            config.VersoDevices = VersoDevices?.Select(x => x.Clone()).ToList() ?? new List<VersoStatus>();
            config.Redundancy = Redundancy?.Clone();
            config.SubZones = SubZones?.Select(x => x.Clone()).ToList() ?? new List<SubZoneStatus>();

            return config;
        }

    }
}
