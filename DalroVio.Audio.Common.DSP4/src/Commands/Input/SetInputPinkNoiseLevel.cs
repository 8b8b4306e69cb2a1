namespace DalroVio.Audio.Common.DSP4.Commands.Input
{
    /// <summary>
    /// Writes the level of the input pink noise generator.
    /// </summary>
    public class SetInputPinkNoiseLevel : BaseCommand
    {
        public float Value { get; private set; }

        public SetInputPinkNoiseLevel(float value)
        {
            Value = value;
        }
    }
}
