namespace DalroVio.Audio.Common.DSP4.Commands.Input
{
    /// <summary>
    /// Writes the auxiliary input delay.
    /// </summary>
    public class SetInputAuxDelay : BaseCommand
    {
        public float Value { get; private set; }

        public SetInputAuxDelay(float value)
        {
            Value = value;
        }
    }
}
