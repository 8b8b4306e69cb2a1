namespace DalroVio.Audio.Common.DSP4.Commands.Input
{
    /// <summary>
    /// Turns the input processing of a preset on or off.
    /// </summary>
    public class SetInputEnableProcessing : BaseCommand
    {
        public PresetNumberEnum Preset { get; private set; }
        public bool IsEnabled { get; private set; }

        public SetInputEnableProcessing(PresetNumberEnum preset, bool isEnabled)
        {
            Preset = preset;
            IsEnabled = isEnabled;
        }
    }
}
