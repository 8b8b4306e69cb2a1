/*
 * Builds one write message that puts a gain value at the preset's OutputAttenuation address,
 * encoded as a float.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.MemoryMap;
using System;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Output
{
  /// <summary>
  /// Writes a preset's output attenuation as a 4-byte float narrowed from double.
  /// </summary>
  public class PreOutEqGainRequest : BaseOutgoingMessage
  {
    private const ushort insertSize = 0;

        public PresetNumberEnum PresetNumber { get; private set; }

        public double Gain { get; private set; }

    public PreOutEqGainRequest(int tag32, PresetNumberEnum presetnumber, double gain)
      : base(new int?(tag32), new BaseRCPParametersCollection[]
      {
                 new RCPWriteParametersCollection( new OutputAttenuation(presetnumber).AbsoluteAddress, ComputeValue(gain))
      })
    {
      PresetNumber = presetnumber;
      // Gain keeps the caller's double, and only the payload is narrowed.
      Gain = gain;
    }

    private static byte[] ComputeValue(double gain)
    {
      // For example, a gain of -6.0 goes out as the 4 bytes of -6.0f in the machine's byte order.
      return BitConverter.GetBytes((float) gain);
    }
  }
}
