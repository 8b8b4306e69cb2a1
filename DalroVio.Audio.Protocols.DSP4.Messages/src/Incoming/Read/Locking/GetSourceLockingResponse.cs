using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4.Locking;
using DalroVio.Audio.Common.DSP4.ParameterClasses;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Locking;

/// <summary>
/// Reads the source locking block of a preset in the layout SourceLockingParametersCollection
/// writes: six locking flags and the 2-byte lock code. The source counts as locked while a code is set.
/// </summary>
public class GetSourceLockingResponse : BaseIncomingMessage, ISourceLockingParameters
{
    public LockingType InputLocking { get; set; }

    public LockingType DigitalBackup { get; set; }

    public LockingType DigitalGainTrim { get; set; }

    public LockingType DigitalMode { get; set; }

    public LockingType ARoutingMode { get; set; }

    public LockingType InputPhaseReverse { get; set; }

    public ushort SourceLockerCode { get; set; }

    public bool SourceLockStatus { get; set; }

    public GetSourceLockingResponse(byte[] buffer, int offset, int count) : base(buffer, offset, count)
    { }

    protected override bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
    {
        if (base.DecodePayload(buffer, offset, count, out decodedCount))
        {
            var parameters = (RCPReadParametersCollection)Collections[0];
            var locking = new SourceLockingParametersCollection();
            if (!locking.Decode(parameters.Data, 0, parameters.Data.Length, out _))
            {
                return false;
            }

            InputLocking = locking.InputRouting;
            DigitalBackup = locking.DigitalBackup;
            DigitalGainTrim = locking.DigitalGainTrim;
            DigitalMode = locking.DigitalMode;
            ARoutingMode = locking.ARoutingMode;
            InputPhaseReverse = locking.InputPhaseReverse;
            SourceLockerCode = locking.SourceLockCode;
            SourceLockStatus = SourceLockerCode != 0;

            return true;
        }

        return false;
    }
}
