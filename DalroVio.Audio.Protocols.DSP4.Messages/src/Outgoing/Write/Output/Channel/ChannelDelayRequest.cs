/*
 * Builds one write message for a channel's delay. The address comes from the preset and channel,
 * and the value is narrowed from double to a 4-byte float in the machine's byte order.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.MemoryMap;
using DalroVio.Audio.Common.KDSP;
using System;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Output.Channel
{
  /// <summary>
  /// Writes a channel's delay as a float at offset 1032 from the channel's base address.
  /// </summary>
  public class ChannelDelayRequest : BaseOutgoingMessage
  {
    private const ushort insertSize = 0;

        public PresetNumberEnum Preset { get; private set; }

        public DSPChannelIdentifier Channel { get; private set; }

        public double Value { get; private set; }

    public ChannelDelayRequest(int tag32, PresetNumberEnum preset, DSPChannelIdentifier channel, double value)
      : base(new int?(tag32), new BaseRCPParametersCollection[]
      {
                 new RCPWriteParametersCollection(AddressUtil.CalcAddress(GetChannelBaseAddress(preset, channel) + 1032U), BitConverter.GetBytes((float) value))
      })
    {
      Preset = preset;
      Channel = channel;
      // Value keeps the caller's full double, while the payload carries only float precision.
      Value = value;
    }
  }
}
