using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Common.DSP4.Commands.OutputStruct.Set
{
    /// <summary>
    /// Writes the output equalizer of one channel as a raw byte payload.
    /// </summary>
    public class SetOutputEqualizer : BaseCommand
    {
        public PresetNumberEnum Preset { get; private set; }
        public DSPChannelIdentifier Channel { get; private set; }
        public byte[] Data { get; private set; }

        public SetOutputEqualizer(PresetNumberEnum preset, DSPChannelIdentifier channel, byte[] data)
        {
            Preset = preset;
            Channel = channel;
            Data = data;
        }
    }
}
