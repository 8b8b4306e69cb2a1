/*
 * Reads a DSP GPIO register in one IR message, after first writing a caller-supplied key to that
 * same address. The write collection is yielded before the read, so the key comes ahead of the
 * read in the request.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing;

public class GetDspGpioParameterRequest : BaseOutgoingMessage
{
    /// <summary>
    /// The array reference is kept, not copied, so changes made to it before enumeration show up in
    /// the write.
    /// </summary>
    public byte[] GpioMagicKey { get; private set; }
    /// <summary>
    /// Stored for callers to read back; GetParameterCollections does not use it.
    /// </summary>
    public ChannelIdentifier ChannelId { get; private set; }

    public GetDspGpioParameterRequest(string destinationId, int tag32, uint moduleId, ChannelIdentifier channelIdentifier,
                                              byte[] gpioMagicKey)
        : base(destinationId, tag32, moduleId, ProtocolVersions.IR)
    {
        GpioMagicKey = gpioMagicKey;
        ChannelId = channelIdentifier;
    }

    protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
    {
        yield return new RCPWriteParametersCollection(Address.Compute(ModuleId, Addresses.DSP_GPIO), GpioMagicKey);
        // Reads DSP_GPIO_LENGTH from the address the key was just written to.
        yield return new RCPReadParametersCollection(Address.Compute(ModuleId, Addresses.DSP_GPIO),
                                                     Addresses.DSP_GPIO_LENGTH);
    }
}
