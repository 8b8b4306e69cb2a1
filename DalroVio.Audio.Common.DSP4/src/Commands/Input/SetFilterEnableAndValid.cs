namespace DalroVio.Audio.Common.DSP4.Commands.Input
{
    /// <summary>
    /// Writes the enable and valid flags of one input equalizer filter.
    /// </summary>
    public class SetFilterEnableAndValid : BaseCommand
    {
        public uint Id { get; private set; }
        public bool IsEnabled { get; private set; }
        public bool IsValid { get; private set; }

        public SetFilterEnableAndValid(uint id, bool isEnabled, bool isValid)
        {
            Id = id;
            IsEnabled = isEnabled;
            IsValid = isValid;
        }
    }
}
