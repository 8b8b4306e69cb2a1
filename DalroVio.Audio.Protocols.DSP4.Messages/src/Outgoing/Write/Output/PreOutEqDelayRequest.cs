/*
 * Builds one write message that puts a delay value at the address given by AuxDelayAddresses.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.MemoryMap;
using System;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Output
{
  /// <summary>
  /// Writes the delay as a 4-byte float.
  /// </summary>
  public class PreOutEqDelayRequest : BaseOutgoingMessage
  {
    private const ushort insertSize = 0;

        public PresetNumberEnum PresetNumber { get; private set; }

        public double Delay { get; private set; }

    public PreOutEqDelayRequest(int tag32, PresetNumberEnum presetnumber, double delay)
      : base(new int?(tag32), new BaseRCPParametersCollection[]
      {
                 new RCPWriteParametersCollection( new AuxDelayAddresses().AbsoluteAddress, ComputeValue(delay))
      })
    {
      // The preset is only recorded on the message, because the address above is built without it.
      PresetNumber = presetnumber;
      Delay = delay;
    }

    private static byte[] ComputeValue(double delay)
    {
      // Narrowing to float keeps about seven significant digits, and the result is 4 bytes in the
      // machine's byte order.
      return BitConverter.GetBytes((float) delay);
    }
  }
}
