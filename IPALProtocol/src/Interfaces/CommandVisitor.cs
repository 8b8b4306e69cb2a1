using IPALProtocol.Commands;

namespace IPALProtocol.Interfaces
{
    /// <summary>
    /// Visitor over the DSP parameter commands: each command's Accept calls the overload of its
    /// own static type, so the visitor (the command-to-message map) picks the message to build.
    /// </summary>
    public interface CommandVisitor
    {
        object Visit(DSPParamCommand cmd, object par);
        object Visit(GetDSPParamChannelCommand cmd, object par);
        object Visit(SetDSPParamChannelCommand cmd, object par);
        object Visit(SetChannelSpareCommand cmd, object par);
        object Visit(GetDSPParamPressureCommand cmd, object par);
        object Visit(SetDSPParamPressureCommand cmd, object par);
        object Visit(GetDSPParamsSpeakerCommand cmd, object par);
        object Visit(SetDSPParamsSpeakerCommand cmd, object par);
        object Visit(GetDSPParamLimiterCommand cmd, object par);
        object Visit(SetDSPParamLimiterCommand cmd, object par);
        object Visit(GetDSPParamCrossoverFilterCommand cmd, object par);
        object Visit(SetDSPParamCrossoverFilterCommand cmd, object par);
        object Visit(GetDSPParamParametricFilterCommand cmd, object par);
        object Visit(SetDSPParamParametricFilterCommand cmd, object par);
    }
}
