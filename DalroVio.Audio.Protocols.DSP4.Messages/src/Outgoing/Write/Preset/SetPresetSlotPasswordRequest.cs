/*
 * Builds one write message that stores a lock code at the PreseSlotPassword address for the given
 * slot.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4.MemoryMap;
using System;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Preset
{
  /// <summary>
  /// Writes the 2-byte lock password of a preset slot.
  /// </summary>
  public class SetPresetSlotPasswordRequest : BaseOutgoingMessage
  {
    public int PresetId { get; set; }

    public ushort LockPassword { get; set; }

    /// <summary>
    /// presetId is cast to uint unchecked, so a negative id wraps to a large value before the
    /// address is built.
    /// </summary>
    public SetPresetSlotPasswordRequest(int tag32, int presetId, ushort lockCode)
      : base(new int?(tag32), new BaseRCPParametersCollection[]
      {
                 new RCPWriteParametersCollection( new PreseSlotPassword((uint) presetId).AbsoluteAddress,  ComputeValue(lockCode))
      })
    {
      PresetId = presetId;
      LockPassword = lockCode;
    }

    private static byte[] ComputeValue(ushort lockCode)
    {
      // The ushort becomes 2 bytes. On a little-endian machine, 0x1234 gives 0x34 and then 0x12.
      return BitConverter.GetBytes(lockCode);
    }
  }
}
