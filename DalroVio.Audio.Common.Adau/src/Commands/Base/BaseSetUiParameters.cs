namespace DalroVio.Audio.Common.Adau.Commands.Base;

/// <summary>
/// Root of the UI parameter write commands: the value goes at ParameterOffset in the module's UI
/// parameters area.
/// </summary>
public abstract class BaseSetUiParameters : BaseCommand
{
    public int ParameterOffset { get; private set; }

    protected BaseSetUiParameters(uint moduleId, int parameterOffset) : base(moduleId)
    {
        ParameterOffset = parameterOffset;
    }
}
