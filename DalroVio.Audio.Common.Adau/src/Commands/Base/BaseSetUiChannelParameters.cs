namespace DalroVio.Audio.Common.Adau.Commands.Base;

/// <summary>
/// UI parameter write commands for one channel share one id per channel.
/// </summary>
public abstract class BaseSetUiChannelParameters : BaseSetUiParameters
{
    public override string CommandId => base.CommandId + $"_{ChannelIdentifier}";
    public ChannelIdentifier ChannelIdentifier { get; private set; }

    protected BaseSetUiChannelParameters(uint moduleId, ChannelIdentifier channelIdentifier, int parameterOffset) : base(moduleId, parameterOffset)
    {
        ChannelIdentifier = channelIdentifier;
    }
}
