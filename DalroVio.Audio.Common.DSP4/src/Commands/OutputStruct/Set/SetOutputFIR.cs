using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Common.DSP4.Commands.OutputStruct.Set
{
    /// <summary>
    /// Writes one portion of the FIR taps of an output channel as a raw byte payload of the given size.
    /// </summary>
    public class SetOutputFIR : BaseCommand
    {
        public PresetNumberEnum Preset { get; private set; }
        public DSPChannelIdentifier Channel { get; private set; }
        public uint TapsPortion { get; private set; }
        public ushort Size { get; private set; }
        public byte[] Data { get; private set; }

        public SetOutputFIR(PresetNumberEnum preset, DSPChannelIdentifier channel, uint tapsPortion, ushort size, byte[] data)
        {
            Preset = preset;
            Channel = channel;
            TapsPortion = tapsPortion;
            Size = size;
            Data = data;
        }
    }
}
