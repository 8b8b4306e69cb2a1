namespace DalroVio.Audio.Common.DSP4.Commands.Misc
{
    /// <summary>
    /// Writes the number of active channels.
    /// </summary>
    public class SetActiveChannels : BaseCommand
    {
        public int Value { get; private set; }

        public SetActiveChannels(int value)
        {
            Value = value;
        }
    }
}
