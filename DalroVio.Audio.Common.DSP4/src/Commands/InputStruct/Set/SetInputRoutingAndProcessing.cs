namespace DalroVio.Audio.Common.DSP4.Commands.InputStruct.Set
{
    /// <summary>
    /// Writes the input routing and processing block of a preset as a raw byte payload.
    /// </summary>
    public class SetInputRoutingAndProcessing : BaseCommand
    {
        public PresetNumberEnum Preset { get; private set; }
        public byte[] Data { get; private set; }

        public SetInputRoutingAndProcessing(PresetNumberEnum preset, byte[] data)
        {
            Preset = preset;
            Data = data;
        }
    }
}
