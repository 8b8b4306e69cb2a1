namespace DalroVio.Audio.Common.Adau.Commands.Base;

/// <summary>
/// Limiter settings of one channel as stored in the UI parameters.
/// </summary>
public abstract class BaseSetUiLimiterParameters : BaseSetUiChannelParameters
{
    public bool IsEnabled { get; private set; }
    public double Threshold { get; private set; }
    public double HoldTime { get; private set; }
    public double ReleaseTime { get; private set; }

    protected BaseSetUiLimiterParameters(uint moduleId, ChannelIdentifier channelIdentifier, bool enable, double threshold, double holdTime, double releaseTime, int parameterOffset)
        : base(moduleId, channelIdentifier, parameterOffset)
    {
        IsEnabled = enable;
        Threshold = threshold;
        HoldTime = holdTime;
        ReleaseTime = releaseTime;
    }
}
