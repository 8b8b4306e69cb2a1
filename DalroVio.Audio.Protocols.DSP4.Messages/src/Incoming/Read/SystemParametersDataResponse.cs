/*
 * Decodes a system parameters read reply. Data holds five 32-bit enum values at offsets 0, 4, 8,
 * 12 and 16, then a float gain trim at 20, so it needs 24 bytes.
 */
using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.ParameterClasses;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read;

public class SystemParametersDataResponse : BaseIncomingMessage, ISystemParameters
{
    public RoutingModeEnum ARoutingMode { get; set; }

    public RoutingModeEnum BRoutingMode { get; set; }

    public InputChannelSelectionEnum InputSel { get; set; }

    public ReproductionModeEnum DigitalMode { get; set; }

    public DigitalBackupEnum DigitalBackup { get; set; }

    public double DigitalGainTrim { get; set; }

    public SystemParametersDataResponse(byte[] buffer, int offset, int count) : base(buffer, offset, count)
    { }

    protected override bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
    {
        if (base.DecodePayload(buffer, offset, count, out decodedCount))
        {
            var parameters = (RCPReadParametersCollection)Collections[0];

            // Each integer is turned into decimal text and parsed back into the enum. A numeric
            // string is accepted even when no member has that value, so 7 becomes
            // (RoutingModeEnum)7. The TryParse result is ignored, and if parsing fails the out
            // value is the enum's zero value.
            Enum.TryParse(BitConverter.ToInt32(parameters.Data, 0).ToString(), out RoutingModeEnum routingModeA);
            ARoutingMode = routingModeA;

            Enum.TryParse(BitConverter.ToInt32(parameters.Data, 4).ToString(), out RoutingModeEnum routingModeB);
            BRoutingMode = routingModeB;

            Enum.TryParse(BitConverter.ToInt32(parameters.Data, 8).ToString(), out InputChannelSelectionEnum inputSel);
            InputSel = inputSel;

            Enum.TryParse(BitConverter.ToInt32(parameters.Data, 12).ToString(), out ReproductionModeEnum digitalMode);
            DigitalMode = digitalMode;

            Enum.TryParse(BitConverter.ToInt32(parameters.Data, 16).ToString(), out DigitalBackupEnum digitalBackup);
            DigitalBackup = digitalBackup;

            // The gain trim float is passed through as read.
            DigitalGainTrim = BitConverter.ToSingle(parameters.Data, 20);

            return true;
        }

        return false;
    }
}
