using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4.Locking;
using DalroVio.Audio.Common.DSP4.ParameterClasses;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Locking;

/// <summary>
/// Reads the output equalizer locking block of a preset in the layout OutputEqParametersCollection
/// writes: 37 locking flags, the channel and pre-output filter flags, then the 2-byte lock code.
/// </summary>
public class GetOutputEqLockingResponse : BaseIncomingMessage, OutputEqLockingParameters
{
    public LockingType Channel1Gain { get; set; }

    public LockingType Channel1Delay { get; set; }

    public LockingType Channel1PhaseReverse { get; set; }

    public LockingType Channel2Gain { get; set; }

    public LockingType Channel2Delay { get; set; }

    public LockingType Channel2PhaseReverse { get; set; }

    public LockingType Channel3Gain { get; set; }

    public LockingType Channel3Delay { get; set; }

    public LockingType Channel3PhaseReverse { get; set; }

    public LockingType Channel4Gain { get; set; }

    public LockingType Channel4Delay { get; set; }

    public LockingType Channel4PhaseReverse { get; set; }

    public LockingType Channel1XOver1 { get; set; }

    public LockingType Channel1XOver2 { get; set; }

    public LockingType Channel2XOver1 { get; set; }

    public LockingType Channel2XOver2 { get; set; }

    public LockingType Channel3XOver1 { get; set; }

    public LockingType Channel3XOver2 { get; set; }

    public LockingType Channel4XOver1 { get; set; }

    public LockingType Channel4XOver2 { get; set; }

    public LockingType Channel1CustomFir { get; set; }

    public LockingType Channel2CustomFir { get; set; }

    public LockingType Channel3CustomFir { get; set; }

    public LockingType Channel4CustomFir { get; set; }

    public LockingType Channel1DampingControl { get; set; }

    public LockingType Channel2DampingControl { get; set; }

    public LockingType Channel3DampingControl { get; set; }

    public LockingType Channel4DampingControl { get; set; }

    public LockingType Channel1PowerLimiter { get; set; }

    public LockingType Channel2PowerLimiter { get; set; }

    public LockingType Channel3PowerLimiter { get; set; }

    public LockingType Channel4PowerLimiter { get; set; }

    public LockingType Channel1PeakLimiter { get; set; }

    public LockingType Channel2PeakLimiter { get; set; }

    public LockingType Channel3PeakLimiter { get; set; }

    public LockingType Channel4PeakLimiter { get; set; }

    public LockingType PreOutputEqCustomFir { get; set; }

    public LockingType[] ChannelParametricFilters { get; set; }

    public LockingType[] PreOutputParametricFilters { get; set; }

    public ushort OutputEqLockerCode { get; set; }

    public GetOutputEqLockingResponse(byte[] buffer, int offset, int count) : base(buffer, offset, count)
    { }

    protected override bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
    {
        if (base.DecodePayload(buffer, offset, count, out decodedCount))
        {
            var parameters = (RCPReadParametersCollection)Collections[0];
            var locking = new OutputEqParametersCollection();
            if (!locking.Decode(parameters.Data, 0, parameters.Data.Length, out _))
            {
                return false;
            }

            Channel1Gain = locking.Channel1Gain;
            Channel1Delay = locking.Channel1Delay;
            Channel1PhaseReverse = locking.Channel1PhaseReverse;
            Channel2Gain = locking.Channel2Gain;
            Channel2Delay = locking.Channel2Delay;
            Channel2PhaseReverse = locking.Channel2PhaseReverse;
            Channel3Gain = locking.Channel3Gain;
            Channel3Delay = locking.Channel3Delay;
            Channel3PhaseReverse = locking.Channel3PhaseReverse;
            Channel4Gain = locking.Channel4Gain;
            Channel4Delay = locking.Channel4Delay;
            Channel4PhaseReverse = locking.Channel4PhaseReverse;
            Channel1XOver1 = locking.Channel1XOver1;
            Channel1XOver2 = locking.Channel1XOver2;
            Channel2XOver1 = locking.Channel2XOver1;
            Channel2XOver2 = locking.Channel2XOver2;
            Channel3XOver1 = locking.Channel3XOver1;
            Channel3XOver2 = locking.Channel3XOver2;
            Channel4XOver1 = locking.Channel4XOver1;
            Channel4XOver2 = locking.Channel4XOver2;
            Channel1CustomFir = locking.Channel1CustomFir;
            Channel2CustomFir = locking.Channel2CustomFir;
            Channel3CustomFir = locking.Channel3CustomFir;
            Channel4CustomFir = locking.Channel4CustomFir;
            Channel1DampingControl = locking.Channel1DampingControl;
            Channel2DampingControl = locking.Channel2DampingControl;
            Channel3DampingControl = locking.Channel3DampingControl;
            Channel4DampingControl = locking.Channel4DampingControl;
            Channel1PowerLimiter = locking.Channel1PowerLimiter;
            Channel2PowerLimiter = locking.Channel2PowerLimiter;
            Channel3PowerLimiter = locking.Channel3PowerLimiter;
            Channel4PowerLimiter = locking.Channel4PowerLimiter;
            Channel1PeakLimiter = locking.Channel1PeakLimiter;
            Channel2PeakLimiter = locking.Channel2PeakLimiter;
            Channel3PeakLimiter = locking.Channel3PeakLimiter;
            Channel4PeakLimiter = locking.Channel4PeakLimiter;
            PreOutputEqCustomFir = locking.PreOutputCustomFir;
            ChannelParametricFilters = locking.ChannelParametricFilters;
            PreOutputParametricFilters = locking.PreOutputParametricFilters;
            OutputEqLockerCode = locking.OutputEqLockCode;

            return true;
        }

        return false;
    }
}
