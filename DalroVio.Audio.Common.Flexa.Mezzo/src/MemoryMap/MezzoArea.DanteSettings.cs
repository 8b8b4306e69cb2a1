/*
 * Describes the byte layout of one settings memory region as a tree of nested areas. Each area is
 * built by its constructor through AddField and AddSpace calls that give sizes and value types but
 * no offsets. Most leaf areas derive from BasebasicElementArea, whose constructor runs first and
 * lays down a 16-byte header of four 4-byte integers. Each derived constructor then pads to offset
 * 16 and appends its own fields in order. The container areas for receive channels, transmit
 * channels and VLAN data instead build child areas over fixed address ranges passed through
 * CalculateChildAddress, register them with AddField and expose them as properties. Sibling ranges
 * are contiguous, each ending where the next begins.
 */
using System;
using System.Text;

namespace DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap
{
  public partial class MezzoArea:MemoryAreaMain
  {
    public partial class DanteSettingsArea:MemoryAreaDetailed
    {
      public partial class BasebasicElementArea : MemoryAreaDetailed
      {
        /// <summary>
        /// Shared base for the leaf areas in this region. Because C# runs this constructor before
        /// any derived constructor body, the four header fields always occupy the first 16 bytes of
        /// every derived area. Derived fields follow them.
        /// </summary>
        public BasebasicElementArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
          : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
        {
          // The four header fields are added with sizes only, so their order fixes their offsets:
          // 0, 4, 8 and 12 relative to the area start. Swapping two of these calls would swap
          // which bytes each property reads.
          TimeOfLastRead = AddField(4, Types.Int);
          TimeOfPrevRead = AddField(4, Types.Int);
          TimeOfLastChange = AddField(4, Types.Int);
          // The last header field ends at byte 16, which is the offset the derived constructors
          // pad up to before adding their own fields.
          DataIsValid = AddField(4, Types.Int);
        }
      }
      /// <summary>
      /// Fixed identity and version block. Its layout is the 16-byte header, two 32-byte character
      /// strings, then nine 4-byte integers: 16 + 64 + 36 = 116 bytes in total.
      /// </summary>
      public class GeneralInfoArea : BasebasicElementArea
      {
        public MemoryAreaDetailed ModuleIDString { get; private set; }
        public MemoryAreaDetailed ModelID { get; private set; }
        public MemoryAreaDetailed SoftwareVersion { get; private set; }
        public MemoryAreaDetailed SoftwareBuild { get; private set; }
        public MemoryAreaDetailed FirmwareVersion { get; private set; }
        public MemoryAreaDetailed FirmwareBuild { get; private set; }
        public MemoryAreaDetailed BootLoaderVersion { get; private set; }
        public MemoryAreaDetailed BootLoaderBuild { get; private set; }
        public MemoryAreaDetailed ApiVersion { get; private set; }
        public MemoryAreaDetailed CapFlags { get; private set; } 
        public MemoryAreaDetailed StatusFlags { get; private set; }
        public GeneralInfoArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
          : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
        {
          // Pads to offset 16 so the type-specific fields start right after the header whatever
          // the base constructor leaves in UsedSize. With the four 4-byte header fields already
          // counted, the argument is 16 − 16 = 0. The same padding step opens every derived
          // constructor below.
          AddSpace(16 - UsedSize);
          // The two 32-byte strings sit at offsets 16 and 48. The first integer therefore starts
          // at 80, and each later integer follows 4 bytes on.
          ModuleIDString = AddField(32, Types.CharacterString);
          ModelID = AddField(32, Types.CharacterString);
          SoftwareVersion = AddField(4, Types.Int);
          SoftwareBuild = AddField(4, Types.Int);
          FirmwareVersion = AddField(4, Types.Int);
          FirmwareBuild = AddField(4, Types.Int);
          BootLoaderVersion = AddField(4, Types.Int);
          BootLoaderBuild = AddField(4, Types.Int);
          ApiVersion = AddField(4, Types.Int);
          CapFlags = AddField(4, Types.Int);
          StatusFlags = AddField(4, Types.Int);
        }
      }

      /// <summary>
      /// Network interface block. Its fields after the header add up to 2+2+6+2+2+2+4+2+2+4+4+4 =
      /// 36 bytes, making 52 bytes with the header.
      /// </summary>
      public class NetworkBasicArea : BasebasicElementArea
      {
        public MemoryAreaDetailed NumberOfInterfaces { get; private set; }
        public MemoryAreaDetailed SpareFields { get; private set; }
        public MemoryAreaDetailed MACAddress { get; private set; }
        public MemoryAreaDetailed Flags { get; private set; }
        public MemoryAreaDetailed Mode { get; private set; }
        public MemoryAreaDetailed SpareFields2 { get; private set; }
        public MemoryAreaDetailed Speed { get; private set; }
        public MemoryAreaDetailed NumberOfAddresses { get; private set; }
        public MemoryAreaDetailed Family { get; private set; }
        public MemoryAreaDetailed IPAddress { get; private set; }
        public MemoryAreaDetailed NetMask { get; private set; }
        public MemoryAreaDetailed Gateway { get; private set; }

        public NetworkBasicArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
          : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
        {
          // Same padding to offset 16 as in the other leaf areas. Every field below follows in
          // call order.
          AddSpace(16 - UsedSize);
          NumberOfInterfaces = AddField(2, Types.Byte);//2
          SpareFields = AddField(2, Types.Byte);//2
          // The 6-byte MAC address follows 4 bytes of two-byte fields, so it spans offsets 20 to
          // 25. Speed then lands at 32, after three more two-byte fields.
          MACAddress = AddField(6, Types.MACAddress);//6
          Flags = AddField(2, Types.Byte);//2
          Mode = AddField(2, Types.Byte);//2
          SpareFields2 = AddField(2, Types.Byte);//2
          Speed = AddField(4, Types.Int);//4
          NumberOfAddresses = AddField(2, Types.Byte);//2
          Family = AddField(2, Types.Byte);//2
          // The three IPv4 fields are contiguous 4-byte values at offsets 40, 44 and 48, ending
          // the area at byte 52.
          IPAddress = AddField(4, Types.IP4Address);//4
          NetMask = AddField(4, Types.IP4Address);//4
          Gateway = AddField(4, Types.IP4Address);//4
        }
      }

      /// <summary>
      /// Manufacturer and model block. Its 16-byte header, two 32-byte strings and six 4-byte
      /// integers give 16 + 64 + 24 = 104 bytes.
      /// </summary>
      public class ModelManufacturerInfoArea : BasebasicElementArea
      {
        public MemoryAreaDetailed ManufacturerID { get; private set; }
        public MemoryAreaDetailed ModelID { get; private set; }
        public MemoryAreaDetailed SoftwareVersion { get; private set; }
        public MemoryAreaDetailed SoftwareBuild { get; private set; }
        public MemoryAreaDetailed FirmwareVersion { get; private set; }
        public MemoryAreaDetailed FirmwareBuild { get; private set; }
        public MemoryAreaDetailed CapFlags { get; private set; }
        public MemoryAreaDetailed ModelVersion { get; private set; }

        public ModelManufacturerInfoArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
          : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
        {
          AddSpace(16-UsedSize);
          // This first string uses Types.Utf8String, while the model string after it uses
          // Types.CharacterString. The two 32-byte slots are the same size but are read through
          // different value types.
          ManufacturerID = AddField(32, Types.Utf8String);
          ModelID = AddField(32, Types.CharacterString);
          SoftwareVersion = AddField(4, Types.Int);
          SoftwareBuild = AddField(4, Types.Int);
          FirmwareVersion = AddField(4, Types.Int);
          FirmwareBuild = AddField(4, Types.Int);
          CapFlags = AddField(4, Types.Int);
          ModelVersion = AddField(4, Types.Int);
        }
      }

      /// <summary>
      /// Audio summary block. After the header come 4+1+1+2+2+2+4+4 = 20 bytes, for 36 bytes in
      /// total.
      /// </summary>
      public class AudioBasicArea : BasebasicElementArea
      {
        public MemoryAreaDetailed Status { get; private set; }
        public MemoryAreaDetailed ChangeFlags { get; private set; }
        public MemoryAreaDetailed SpareFields { get; private set; }
        public MemoryAreaDetailed DefaultEncoding { get; private set; }
        public MemoryAreaDetailed RxChannels { get; private set; }
        public MemoryAreaDetailed TxChannels { get; private set; }
        public MemoryAreaDetailed CapFlags { get; private set; }
        public MemoryAreaDetailed DefaultSampleRate { get; private set; }
        
        public AudioBasicArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
          : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
        {
          AddSpace(16 - UsedSize);
          Status = AddField(4, Types.Int);
          // Two one-byte Types.Bitmpa1 fields sit between the 4-byte status and the two-byte
          // fields. This keeps DefaultEncoding at offset 22 and the later 4-byte fields at offsets
          // 28 and 32.
          ChangeFlags = AddField(1, Types.Bitmpa1);
          SpareFields = AddField(1, Types.Bitmpa1);
          DefaultEncoding = AddField(2, Types.Byte);
          RxChannels = AddField(2, Types.Byte);
          TxChannels = AddField(2, Types.Byte);
          CapFlags = AddField(4, Types.Int);
          DefaultSampleRate = AddField(4, Types.Int);
        }
      }

      /// <summary>
      /// Container for four receive-channel blocks. It adds no header of its own and only registers
      /// the children at fixed addresses.
      /// </summary>
      public class RoutingRXChannelsSettingsArea : MemoryAreaDetailed
      {
        /// <summary>
        /// One receive channel's settings. Fields after the header sum to 152 bytes, so one channel
        /// spans 16 + 152 = 168 bytes (0xA8). That equals the gap between consecutive channel start
        /// addresses in the container constructor.
        /// </summary>
        public class RXChannel_SettingsArea : BasebasicElementArea
        {
          public MemoryAreaDetailed ChannelName { get; private set; }
          public MemoryAreaDetailed Encoding { get; private set; }
          public MemoryAreaDetailed SpareFields { get; private set; }
          public MemoryAreaDetailed SampleRate { get; private set; }
          public MemoryAreaDetailed PCMMap { get; private set; }
          public MemoryAreaDetailed ChannelFlags { get; private set; }
          public MemoryAreaDetailed ChannelFlagsMask { get; private set; }
          public MemoryAreaDetailed ChannelLabel { get; private set; }
          public MemoryAreaDetailed Status { get; private set; }
          public MemoryAreaDetailed Availability { get; private set; }
          public MemoryAreaDetailed Active { get; private set; }
          public MemoryAreaDetailed SubscribedChannel { get; private set; }
          public MemoryAreaDetailed SubscribeDevice { get; private set; }
          public MemoryAreaDetailed FlowID { get; private set; }
          public MemoryAreaDetailed SlotID { get; private set; }
          public MemoryAreaDetailed SpareFields2 { get; private set; }

          public RXChannel_SettingsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
            : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
          {
            // Same padding to offset 16. Adding, removing or resizing any field below changes the
            // 168-byte size and would no longer match the fixed 0xA8 spacing of the channel
            // ranges.
            AddSpace(16 - UsedSize);
            ChannelName = AddField(32, Types.CharacterString);
            Encoding = AddField(2, Types.Byte);
            SpareFields = AddField(2, Types.Byte);
            SampleRate = AddField(4, Types.Int);
            PCMMap = AddField(2, Types.Byte);
            ChannelFlags = AddField(2, Types.Byte);
            ChannelFlagsMask = AddField(2, Types.Byte);
            ChannelLabel = AddField(32, Types.CharacterString);
            Status = AddField(2, Types.Byte);
            // Availability and Active are one byte each, which keeps SubscribedChannel at offset
            // 84 and the later two-byte fields at 148, 150 and 152.
            Availability = AddField(1, Types.Bitmpa1);
            Active = AddField(1, Types.Bitmpa1);
            SubscribedChannel = AddField(32, Types.CharacterString);
            SubscribeDevice = AddField(32, Types.CharacterString);
            FlowID = AddField(2, Types.Byte);
            SlotID = AddField(2, Types.Byte);
            SpareFields2 = AddField(2, Types.Byte);
          }
        }

        public RoutingRXChannelsSettingsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
          : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
        {
          // Each channel's range is passed through CalculateChildAddress and registered with
          // AddField. The result is kept in a property. For example, 0x104A8 − 0x10400 = 0xA8 =
          // 168 bytes.
          RXChannel1Settings =
            AddField(new RXChannel_SettingsArea(this, base.CalculateChildAddress(0x00010400), base.CalculateChildAddress(0x000104A8), 0));//168
          // Each channel's range starts where the previous one ends, and the index argument counts
          // up from 0. Four ranges of 0xA8 run from 0x10400 to 0x106A0.
          RXChannel2Settings =
            AddField(new RXChannel_SettingsArea(this, base.CalculateChildAddress(0x000104A8), base.CalculateChildAddress(0x00010550), 1));
          RXChannel3Settings =
            AddField(new RXChannel_SettingsArea(this, base.CalculateChildAddress(0x00010550), base.CalculateChildAddress(0x000105F8), 2));
          RXChannel4Settings =
            AddField(new RXChannel_SettingsArea(this, base.CalculateChildAddress(0x000105F8), base.CalculateChildAddress(0x000106A0), 3));
        }

        public RXChannel_SettingsArea RXChannel1Settings { get; private set; }
        public RXChannel_SettingsArea RXChannel2Settings { get; private set; }
        public RXChannel_SettingsArea RXChannel3Settings { get; private set; }
        public RXChannel_SettingsArea RXChannel4Settings { get; private set; }
      }

      /// <summary>
      /// Container for four transmit-channel blocks, built the same way as the receive container,
      /// but at its own address range and with a smaller child.
      /// </summary>
      public class RoutingTXChannelsSettingsArea : MemoryAreaDetailed
      {
        /// <summary>
        /// One transmit channel's settings: the receive layout up to ChannelLabel, then only a
        /// two-byte spare. After the header this gives 32+2+2+4+2+2+2+32+2 = 80 bytes, for 96
        /// (0x60) in total.
        /// </summary>
        public class TXChannel_SettingsArea : BasebasicElementArea
        {
          public MemoryAreaDetailed ChannelName { get; private set; }
          public MemoryAreaDetailed Encoding { get; private set; }
          public MemoryAreaDetailed SpareFields { get; private set; }
          public MemoryAreaDetailed SampleRate { get; private set; }
          public MemoryAreaDetailed PCMMap { get; private set; }
          public MemoryAreaDetailed ChannelFlags { get; private set; }
          public MemoryAreaDetailed ChannelFlagsMask { get; private set; }
          public MemoryAreaDetailed ChannelLabel { get; private set; }
          public MemoryAreaDetailed SpareFields2 { get; private set; }

          public TXChannel_SettingsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
            : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
          {
            // Same padding to offset 16. The 96-byte total produced by the fields below must match
            // the 0x60 spacing of the transmit channel ranges.
            AddSpace(16 - UsedSize);
            ChannelName = AddField(32, Types.CharacterString);
            Encoding = AddField(2, Types.Byte);
            SpareFields = AddField(2, Types.Byte);
            SampleRate = AddField(4, Types.Int);
            PCMMap = AddField(2, Types.Byte);
            ChannelFlags = AddField(2, Types.Byte);
            ChannelFlagsMask = AddField(2, Types.Byte);
            ChannelLabel = AddField(32, Types.CharacterString);
            SpareFields2 = AddField(2, Types.Byte);
          }
        }

        public RoutingTXChannelsSettingsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
          : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
        {
          // For example, 0x10860 − 0x10800 = 0x60 = 96 bytes. The four contiguous ranges run from
          // 0x10800 to 0x10980, with indices 0 to 3.
          TXChannel1Settings =
            AddField(new TXChannel_SettingsArea(this, base.CalculateChildAddress(0x00010800), base.CalculateChildAddress(0x00010860), 0));
          TXChannel2Settings =
            AddField(new TXChannel_SettingsArea(this, base.CalculateChildAddress(0x00010860), base.CalculateChildAddress(0x000108C0), 1));
          TXChannel3Settings =
            AddField(new TXChannel_SettingsArea(this, base.CalculateChildAddress(0x000108C0), base.CalculateChildAddress(0x00010920), 2));
          TXChannel4Settings =
            AddField(new TXChannel_SettingsArea(this, base.CalculateChildAddress(0x00010920), base.CalculateChildAddress(0x00010980), 3));
        }

        public TXChannel_SettingsArea TXChannel1Settings { get; private set; }
        public TXChannel_SettingsArea TXChannel2Settings { get; private set; }
        public TXChannel_SettingsArea TXChannel3Settings { get; private set; }
        public TXChannel_SettingsArea TXChannel4Settings { get; private set; }
      }

      /// <summary>
      /// Device naming block. Its 17-byte DeviceID makes the area 16 + 2 + 2 + 17 + 4×32 = 165
      /// bytes long.
      /// </summary>
      public class DeviceIdentityArea : BasebasicElementArea
      {
        public MemoryAreaDetailed StatusFlags { get; private set; }
        public MemoryAreaDetailed ProcessID { get; private set; }
        public MemoryAreaDetailed DeviceID { get; private set; }
        public MemoryAreaDetailed DefaultName { get; private set; }
        public MemoryAreaDetailed FriendlyName { get; private set; }
        public MemoryAreaDetailed Domain { get; private set; }
        public MemoryAreaDetailed AdvertisedName { get; private set; }

        public DeviceIdentityArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
          : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
        {
          // Same padding to offset 16 before the identity fields.
          AddSpace(16 - UsedSize);
          StatusFlags = AddField(2, Types.Byte);
          ProcessID = AddField(2, Types.Byte);
          // At 17 bytes, this is the only odd-length string here. It puts DefaultName at offset
          // 37, and each later 32-byte string at an odd offset too: 69, 101 and 133.
          DeviceID = AddField(17, Types.CharacterString);
          DefaultName = AddField(32, Types.CharacterString);
          FriendlyName = AddField(32, Types.CharacterString);
          Domain = AddField(32, Types.CharacterString);
          AdvertisedName = AddField(32, Types.CharacterString);
        }
      }

      /// <summary>
      /// Sample-rate block. Its header, two 4-byte rates, two two-byte fields and four 4-byte rate
      /// slots give 16 + 8 + 4 + 16 = 44 bytes.
      /// </summary>
      public class DeviceSampleRateArea : BasebasicElementArea
      {
        public MemoryAreaDetailed CurrentSampleRate { get; private set; }
        public MemoryAreaDetailed RebootSampleRate { get; private set; }
        public MemoryAreaDetailed NumberOfSupportedSampleRates { get; private set; }
        public MemoryAreaDetailed SpareFields { get; private set; }
        public MemoryAreaDetailed SupportedSampleRate1 { get; private set; }
        public MemoryAreaDetailed SupportedSampleRate2 { get; private set; }
        public MemoryAreaDetailed SupportedSampleRate3 { get; private set; }
        public MemoryAreaDetailed SupportedSampleRate4 { get; private set; }
        
        public DeviceSampleRateArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
          : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
        {
          AddSpace(16 - UsedSize);
          CurrentSampleRate = AddField(4, Types.Int);
          RebootSampleRate = AddField(4, Types.Int);
          // The two-byte count is followed by a two-byte spare, so the four supported-rate slots
          // start at offset 28. The layout always reserves four slots.
          NumberOfSupportedSampleRates = AddField(2, Types.Byte);
          SpareFields = AddField(2, Types.Byte);
          SupportedSampleRate1 = AddField(4, Types.Int);
          SupportedSampleRate2 = AddField(4, Types.Int);
          SupportedSampleRate3 = AddField(4, Types.Int);
          SupportedSampleRate4 = AddField(4, Types.Int);
        }
      }

      /// <summary>
      /// Block of three one-byte Types.Bitmpa1 values after the header, 19 bytes in total.
      /// </summary>
      public class DeviceAES67Area : BasebasicElementArea
      {
        public MemoryAreaDetailed Aes67Support { get; private set; }
        public MemoryAreaDetailed Aes67Current { get; private set; }
        public MemoryAreaDetailed Aes67Reboot { get; private set; }
        
        public DeviceAES67Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
          : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
        {
          // Same padding to offset 16. The three single-byte fields then occupy offsets 16, 17 and
          // 18.
          AddSpace(16 - UsedSize);
          Aes67Support = AddField(1, Types.Bitmpa1);
          Aes67Current = AddField(1, Types.Bitmpa1);
          Aes67Reboot = AddField(1, Types.Bitmpa1);
        }
      }

      /// <summary>
      /// Routing performance block. Its two two-byte fields are followed by two 4-byte values,
      /// giving 16 + 12 = 28 bytes.
      /// </summary>
      public class DeviceRoutingPerformanceArea : BasebasicElementArea
      {
        public MemoryAreaDetailed UnicastFPP { get; private set; }
        public MemoryAreaDetailed MulticastFPP { get; private set; }
        public MemoryAreaDetailed UnicastLatency { get; private set; }
        public MemoryAreaDetailed MulticastLatency { get; private set; }
        
        public DeviceRoutingPerformanceArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
          : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
        {
          AddSpace(16 - UsedSize);
          UnicastFPP = AddField(2, Types.Byte);
          MulticastFPP = AddField(2, Types.Byte);
          UnicastLatency = AddField(4, Types.Int);
          MulticastLatency = AddField(4, Types.Int);
        }
      }

      /// <summary>
      /// PTP block. Like the AES67 block, it holds three one-byte Types.Bitmpa1 fields after the
      /// header, 19 bytes in total.
      /// </summary>
      public class DevicePTPInfoArea : BasebasicElementArea
      {
        public MemoryAreaDetailed Domain { get; private set; }
        public MemoryAreaDetailed Priority1 { get; private set; }
        public MemoryAreaDetailed Priority2 { get; private set; }
        
        public DevicePTPInfoArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
          : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
        {
          AddSpace(16 - UsedSize);
          // The three fields sit at offsets 16, 17 and 18, in the order they are added.
          Domain = AddField(1, Types.Bitmpa1);
          Priority1 = AddField(1, Types.Bitmpa1);
          Priority2 = AddField(1, Types.Bitmpa1);
        }
      }

      public partial class DeviceVLANArea : MemoryAreaDetailed
      {
        /// <summary>
        /// VLAN configuration block. Four one-byte fields and two two-byte fields follow the
        /// header: 16 + 4 + 4 = 24 bytes (0x18). That equals its range in the VLAN container
        /// constructor.
        /// </summary>
        public class VLANConfigArea : BasebasicElementArea
        {
          public MemoryAreaDetailed VLANMaxNum { get; private set; }
          public MemoryAreaDetailed VLANNum { get; private set; }
          public MemoryAreaDetailed VLANCurrentID { get; private set; }
          public MemoryAreaDetailed VLANRebootID { get; private set; }
          public MemoryAreaDetailed VLANConfigPortMask { get; private set; }
          public MemoryAreaDetailed VLANConfigSpareArea { get; private set; }

          public VLANConfigArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
            : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
          {
            // Same padding to offset 16. The fields below must still total 8 bytes to fill the
            // 0x18 range exactly.
            AddSpace(16 - UsedSize);
            VLANMaxNum = AddField(1, Types.Bitmpa1);
            VLANNum = AddField(1, Types.Bitmpa1);
            VLANCurrentID = AddField(1, Types.Bitmpa1);
            VLANRebootID = AddField(1, Types.Bitmpa1);
            VLANConfigPortMask = AddField(2, Types.Byte);
            VLANConfigSpareArea = AddField(2, Types.Byte);
          }
        }

        public partial class DeviceVLANID_Area : MemoryAreaDetailed
        {
          /// <summary>
          /// Each entry holds one VLAN's identifier, bitmaps, name and spare area. Four instances
          /// are created by the VLAN container constructor, one per fixed range.
          /// </summary>
          public MemoryAreaDetailed VLANID { get; private set; }
          public MemoryAreaDetailed VLANPrimaryBitmap { get; private set; }
          public MemoryAreaDetailed VLANSecondaryBitmap { get; private set; }
          public MemoryAreaDetailed VLANUser2Bitmap { get; private set; }
          public MemoryAreaDetailed VLANUser3Bitmap { get; private set; }
          public MemoryAreaDetailed VLANNameString { get; private set; }
          public MemoryAreaDetailed VLANID1SpareArea { get; private set; }
        }
        
        /// <summary>
        /// Lays out the VLAN region as one 24-byte config block followed by four entry blocks of
        /// 0x38 = 56 bytes each. Each block's range starts where the previous one ends.
        /// </summary>
        public DeviceVLANArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
          : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
        {
          // The config range spans 0x11018 − 0x11000 = 0x18 = 24 bytes. The first VLAN entry
          // starts at its end address.
          VLANConfig = AddField(new VLANConfigArea(this, base.CalculateChildAddress(0x00011000), base.CalculateChildAddress(0x00011018),0));
          // Each VLAN entry spans 0x38 bytes, for example 0x11050 − 0x11018 = 0x38 = 56. The
          // entries are indexed 0 to 3, with the config block also using index 0, and the last one
          // ends at 0x110F8.
          DeviceVLANID1 = AddField(new DeviceVLANID_Area(this, base.CalculateChildAddress(0x00011018), base.CalculateChildAddress(0x00011050),0));
          DeviceVLANID2 = AddField(new DeviceVLANID_Area(this, base.CalculateChildAddress(0x00011050), base.CalculateChildAddress(0x00011088),1));
          DeviceVLANID3 = AddField(new DeviceVLANID_Area(this, base.CalculateChildAddress(0x00011088), base.CalculateChildAddress(0x000110C0),2));
          DeviceVLANID4 = AddField(new DeviceVLANID_Area(this, base.CalculateChildAddress(0x000110C0), base.CalculateChildAddress(0x000110F8),3));
        }
        /// <summary>
        /// Set only in the constructor, so these references stay fixed after construction. Readers
        /// of the VLAN data reach each block through them.
        /// </summary>
        public VLANConfigArea VLANConfig { get; private set; }
        public DeviceVLANID_Area DeviceVLANID1 { get; private set; }
        public DeviceVLANID_Area DeviceVLANID2 { get; private set; }
        public DeviceVLANID_Area DeviceVLANID3 { get; private set; }
        public DeviceVLANID_Area DeviceVLANID4 { get; private set; }
      }
    }
  }
}
