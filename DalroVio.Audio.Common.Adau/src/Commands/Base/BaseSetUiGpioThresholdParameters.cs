namespace DalroVio.Audio.Common.Adau.Commands.Base;

/// <summary>
/// Low and high GPIO thresholds of one channel as stored in the UI parameters.
/// </summary>
public abstract class BaseSetUiGpioThresholdParameters : BaseSetUiChannelParameters
{
    public bool IsEnabled { get; private set; }
    public double Low { get; private set; }
    public double High { get; private set; }

    protected BaseSetUiGpioThresholdParameters(uint moduleId, ChannelIdentifier channelIdentifier, bool enable, double low, double high, int parameterOffset)
        : base(moduleId, channelIdentifier, parameterOffset)
    {
        IsEnabled = enable;
        Low = low;
        High = high;
    }
}
