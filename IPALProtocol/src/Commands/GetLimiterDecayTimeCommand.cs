using static IPALCommon.ProtocolData.IPALParameters;
namespace IPALProtocol.Commands;

/// <summary>
/// Reads the decay time of the given limiter.
/// </summary>
public class GetLimiterDecayTimeCommand : GetDSPParamLimiterCommand
{
    public GetLimiterDecayTimeCommand(LimiterIndex index) : 
        base(index, Limiter.DecayTime) { }
}
