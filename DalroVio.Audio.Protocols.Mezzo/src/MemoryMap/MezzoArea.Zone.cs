using System;

// ReSharper disable once CheckNamespace
namespace DalroVio.Audio.Protocols.Mezzo.MemoryMap
{
    public partial class MezzoArea
    {
        public partial class ZoneBlockArea : MainBaseArea
        {
            public partial class ZoneCommonSettingsArea : MainBaseArea
            {
                /// <summary>
                /// Four 1-byte Byte fields total 4 bytes, matching the 0xF000–0xF004 span it
                /// receives.
                /// </summary>
                public class EnableArea : MainBaseArea
                {
                    public MainBaseArea ZoneEnable1 { get; private set; }
                    public MainBaseArea ZoneEnable2 { get; private set; }
                    public MainBaseArea ZoneEnable3 { get; private set; }
                    public MainBaseArea ZoneEnable4 { get; private set; }

                    public EnableArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        ZoneEnable1 = AddField(0x01, Types.Byte, "flexa.inputprocess.lines.0.zone.enable");
                        ZoneEnable2 = AddField(0x01, Types.Byte, "flexa.inputprocess.lines.1.zone.enable");
                        ZoneEnable3 = AddField(0x01, Types.Byte, "flexa.inputprocess.lines.2.zone.enable");
                        ZoneEnable4 = AddField(0x01, Types.Byte, "flexa.inputprocess.lines.3.zone.enable");
                    }
                }

                public partial class MuteArea : MainBaseArea
                {
                    public MainBaseArea ZoneMute1 { get; private set; }
                    public MainBaseArea ZoneMute2 { get; private set; }
                    public MainBaseArea ZoneMute3 { get; private set; }
                    public MainBaseArea ZoneMute4 { get; private set; }
                }

                public EnableArea Enable { get; private set; }
                public MuteArea Mute  { get; private set; }

                public GainArea Gain  { get; private set; }
                public SourceGUIDArea SourceGUID  { get; private set; }
                public ZoneGUIDArea ZoneGUID   { get; private set; }

                /// <summary>
                /// Spans are 4 + 4 + 16 + 16 + 16 = 56 bytes = 0x38, and each end equals the next
                /// start. Moving one boundary means moving its neighbour too.
                /// </summary>
                public ZoneCommonSettingsArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                {
                    Enable = AddField<EnableArea>(new EnableArea(this, CalculateChildAddress(0xF000), CalculateChildAddress(0xF004)));
                    Mute = AddField<MuteArea>(new MuteArea(this, CalculateChildAddress(0xF004), CalculateChildAddress(0xF008)));
                    Gain = AddField<GainArea>(new GainArea(this, CalculateChildAddress(0xF008), CalculateChildAddress(0xF018)));
                    SourceGUID = AddField<SourceGUIDArea>(new SourceGUIDArea(this, CalculateChildAddress(0xF018), CalculateChildAddress(0xF028)));
                    ZoneGUID = AddField<ZoneGUIDArea>(new ZoneGUIDArea(this, CalculateChildAddress(0xF028), CalculateChildAddress(0xF038)));
                }
            }

            public ZoneCommonSettingsArea ZoneCommonSettings
            {
                get; private set;
            }

            public ZoneEQArea ZoneEQ
            {
                get;
                private set;
            }

            public ZoneBlockArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
            {
                // The 0xF000–0xF038 span is exactly the five sub-areas above combined.
                ZoneCommonSettings = AddField<ZoneCommonSettingsArea>(new ZoneCommonSettingsArea(this, CalculateChildAddress(0xF000), CalculateChildAddress(0xF038)), "crc.flexa.zones.common");

                // ZoneEQ spans 0xF340 − 0xF100 = 0x240 = 576 bytes. The bytes between 0xF038 and
                // 0xF100 belong to neither child.
                ZoneEQ = AddField<ZoneEQArea>(new ZoneEQArea(this, CalculateChildAddress(0xF100), CalculateChildAddress(0xF340)), "crc.flexa.zones.eq");
            }
        }
    }
}
