using DalroVio.Audio.Common.Filters.Enums;

namespace DalroVio.Audio.Common.Adau.Commands.Base;

/// <summary>
/// One filter band of one channel as stored in the UI parameters; bands are told apart by Index.
/// </summary>
public abstract class BaseSetUiFilterParameters : BaseSetUiChannelParameters
{
    public override string CommandId => base.CommandId + $"_{Index}";
    public byte Index { get; private set; }
    public bool IsEnabled { get; private set; }
    public ParametricFilterType Type { get; private set; }
    public double Frequency { get; private set; }
    public double Q { get; private set; }
    public double Slope { get; private set; }
    public double Gain { get; private set; }

    protected BaseSetUiFilterParameters(uint moduleId, byte index, ChannelIdentifier channelIdentifier, bool enable, ParametricFilterType type, double frequency, double q, double slope, double gain, int parameterOffset)
        : base(moduleId, channelIdentifier, parameterOffset)
    {
        Index = index;
        IsEnabled = enable;
        Type = type;
        Frequency = frequency;
        Q = q;
        Slope = slope;
        Gain = gain;
    }
}
