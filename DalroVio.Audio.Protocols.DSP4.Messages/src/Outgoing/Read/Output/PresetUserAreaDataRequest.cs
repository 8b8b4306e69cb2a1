using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.MemoryMap;
using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Output;

/// <summary>
///     This KRCP Message class has been defined to
///     retrieve the data from the User Area preset
///     and group.
/// </summary>
public class PresetUserAreaDataRequest : BaseOutgoingMessage
{
    /// <summary>
    ///     KRCP message structure insert size in bytes.
    /// </summary>
    private const ushort insertSize = 0;

    /// <summary>
    ///     This is the offset, in bytes, of the data to read.
    /// </summary>
    public int Offset { get; private set; }

    /// <summary>
    ///     This is the size, in bytes, of the data to read.
    /// </summary>
    public int Length { get; private set; }

    /// <summary>
    ///     Class constructor.
    /// </summary>
    /// <param name="tag32">A value used to correlate the response with the request.</param>
    /// <param name="presetnumber">Preset number.</param>
    /// <param name="offset">The offset, in bytes, from which to read the data.</param>
    /// <param name="length">The length, in bytes, of the data to read.</param>
    public PresetUserAreaDataRequest(int tag32, PresetNumberEnum presetnumber, int offset, int length) : base(tag32,
        new RCPReadParametersCollection(AddressUtil.CalcAddress(new OutputImpedanceArea().StartAddress + 163840u * (uint)presetnumber + 81920u + (uint)offset), (ushort)length))
    {
        // The read window is Length bytes, starting 163840 × preset + 81920 + Offset bytes past
        // the impedance area start. For example, preset value 2 starts 409600 bytes past it.
        Offset = offset;
        Length = length;
    }
}
