using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.Audio.Models.Flexa.Blocks.Zones;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Grouping;

namespace DalroVio.Audio.Models.Flexa
{
    /// <summary>
    /// The input processing line of one speaker: gain, delay, polarity, mute and shading, the
    /// input equalizers and the zone details of the speaker. Groups and zones act on the speaker
    /// through this line, so it is the speaker's groupable and zoneable.
    /// </summary>
    public class InputProcessingLine : SignalProcessingLine, IGroupable, IZoneable, IHaveRootEntity<Flexa>,
        DalroVio.Audio.Common.Interfaces.IProvideOverallMute, DalroVio.Entities.Interfaces.IProvideOverallDelay, DalroVio.Entities.Interfaces.IProvideOverallPolarity
    {
        #region Constructors

        public InputProcessingLine(string blockId, IEnumerable<IComponent> components, IComponentContainer parent, int globalIndex, int filtersPerLayer, bool withUserEq)
            : base(blockId, components, parent, 1, 1)
        {
            GlobalIndex = globalIndex;
            Groups = new GroupCollection(this);
            Zones = new ZoneCollection(this);

            Gain = AddLineBlock(new GainProcessingBlock(nameof(Gain), this));
            Delay = AddLineBlock(new FlexaInputDelayProcessingBlock(nameof(Delay), this));
            Polarity = AddLineBlock(new PolarityProcessingBlock(nameof(Polarity), this));
            Mute = AddLineBlock(new MuteProcessingBlock(nameof(Mute), this));
            Shading = AddLineBlock(new ShadingProcessingBlock(nameof(Shading), this));
            Equalizer = AddLineBlock(new InputEQ("eq", this, Gain.Gain, Delay.Delay, Delay.Enable, Polarity.Polarity));
            if (withUserEq)
                UserEQ = AddLineBlock(new UserEQ(nameof(UserEQ), this, Gain.Gain, Delay.Delay, Delay.Enable, Polarity.Polarity, filtersPerLayer));
            ZoneDetails = AddLineBlock(new ZoneDetails("zone", this));

            // The component adds itself to the line (named "Enable").
            Enable = new DalroVio.Audio.Common.Components.Enable(this, new DalroVio.Entities.Components.Base.StateDetails<bool>(true),
                value => InvokeCommand(new DalroVio.Audio.Common.Commands.SetEnable(value, GetBlockPath() + ".Enable", Enable.EditableState)));
        }

        private T AddLineBlock<T>(T block) where T : IBlock
        {
            AddBlock(block);
            return block;
        }

        #endregion

        #region Blocks

        public GainProcessingBlock Gain { get; }

        public FlexaInputDelayProcessingBlock Delay { get; }

        public PolarityProcessingBlock Polarity { get; }

        public MuteProcessingBlock Mute { get; }

        public ShadingProcessingBlock Shading { get; }

        /// <summary>
        /// The advanced input equalizer.
        /// </summary>
        public InputEQ Equalizer { get; }

        /// <summary>
        /// The user equalizer; null on models without one.
        /// </summary>
        public UserEQ UserEQ { get; }

        public ZoneDetails ZoneDetails { get; }

        #endregion

        #region Properties

        public new Flexa RootEntity
        {
            get { return base.RootEntity as Flexa; }
        }

        /// <summary>
        /// The speaker of this line (same index).
        /// </summary>
        public Speaker Speaker
        {
            get
            {
                var speakers = RootEntity?.Speakers;
                return speakers != null && GlobalIndex < speakers.Count ? speakers[GlobalIndex] : null;
            }
        }

        /// <summary>
        /// The channels the line mutes: the ways of its speaker.
        /// </summary>
        public IReadOnlyList<Way> MutableChannels
        {
            get { return Speaker?.Ways.ToList() ?? new List<Way>(); }
        }

        /// <summary>
        /// True while the line belongs to at least one group.
        /// </summary>
        public bool GroupsActive
        {
            get { return Groups.Count > 0; }
        }

        /// <summary>
        /// The line's enable switch; sent to the device as the line's Enable.
        /// </summary>
        public DalroVio.Audio.Common.Components.Enable Enable { get; private set; }

        /// <summary>
        /// The mute the line is under: its own, or one of its zones'.
        /// </summary>
        public bool OverallMute
        {
            get { return Mute.Mute.EditableState || OverallGroupMute; }
        }

        /// <summary>
        /// The line gain plus the gain its zone adds.
        /// </summary>
        public double OverallGain
        {
            get { return Gain.Gain.EditableState + OverallGroupGain; }
        }

        public double OverallDelay
        {
            get { return Delay.Delay.EditableState; }
        }

        #endregion

        #region IGroupable

        public GroupCollection Groups { get; }

        public bool CanBeGroupedBy(IGroup group)
        {
            return RootEntity?.Model?.CanBeGroupedBy(group) ?? group != null;
        }

        public string AmplifierName
        {
            get { return RootEntity?.Name; }
        }

        public Guid AmplifierGuid
        {
            get { return RootEntity?.Id ?? Guid.Empty; }
        }

        #endregion

        #region IZoneable

        public ZoneCollection Zones { get; }

        public string ZoneableName
        {
            get { return Speaker?.WaysNames; }
        }

        public int ZoneableGlobalIndex
        {
            get { return GlobalIndex; }
        }

        /// <summary>
        /// A zone takes as many channels as the speaker has ways.
        /// </summary>
        public int Size
        {
            get { return Math.Max(1, MutableChannels.Count); }
        }

        public bool CanBeAssignedTo(IZone zone)
        {
            if (zone == null || Zones.Contains(zone))
                return false;
            var limit = RootEntity?.Model as ILimitMaxZones;
            return limit == null || RootEntity.Zoneables.SelectMany(x => x.Zones).Distinct().Count() < limit.MaxZones || RootEntity.Zoneables.Any(x => x.Zones.Contains(zone));
        }

        /// <summary>
        /// The zone mute of the line.
        /// </summary>
        public bool OverallGroupMute
        {
            get { return ZoneDetails?.Mute?.Mute.EditableState ?? false; }
        }

        /// <summary>
        /// No zone or group of a Flexa line adds delay.
        /// </summary>
        public double OverallGroupDelay
        {
            get { return 0.0; }
        }

        /// <summary>
        /// No zone or group of a Flexa line inverts the polarity.
        /// </summary>
        public bool OverallGroupPolarity
        {
            get { return false; }
        }

        /// <summary>
        /// The zone gain of the line.
        /// </summary>
        public double OverallGroupGain
        {
            get { return ZoneDetails?.Gain?.Gain.EditableState ?? 0.0; }
        }

        #endregion
    }
}
