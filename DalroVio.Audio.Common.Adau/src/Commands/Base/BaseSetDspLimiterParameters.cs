namespace DalroVio.Audio.Common.Adau.Commands.Base;

/// <summary>
/// Limiter settings of one channel; the DSP type and power module choose how they are converted.
/// </summary>
public abstract class BaseSetDspLimiterParameters : BaseSetDspChannelParameters
{
    public AdauBasedConfig Config { get; private set; }
    public int AdauDspType { get; private set; }
    public PowerModuleType PowerModule { get; private set; }
    public bool IsEnabled { get; private set; }
    public double Threshold { get; private set; }
    public double HoldTime { get; private set; }
    public double ReleaseTime { get; private set; }

    protected BaseSetDspLimiterParameters(
        AdauBasedConfig config,
        uint moduleId,
        ChannelIdentifier channelIdentifier,
        int adauDspType,
        PowerModuleType powerModule,
        bool enable,
        double threshold,
        double holdTime,
        double releaseTime,
        IDictionary<DSPProcessingBlocks, IDictionary<ChannelIdentifier, DefinitionTableParameter>> definitionTable) : base(moduleId, channelIdentifier, definitionTable)
    {
        Config = config;
        AdauDspType = adauDspType;
        PowerModule = powerModule;
        IsEnabled = enable;
        Threshold = threshold;
        HoldTime = holdTime;
        ReleaseTime = releaseTime;
    }
}
