using IPALCommon.ProtocolData.IPALParameters;
namespace IPALProtocol.Commands;

/// <summary>
/// Limiter read for the given limiter, sent with the parameter passed to the base below.
/// </summary>
public class GetLimiterDecayTimeCommand : GetDSPParamLimiterCommand
{
    public GetLimiterDecayTimeCommand(LimiterIndex index) : 
        base(index, Limiter.AttackTime) { }
}
