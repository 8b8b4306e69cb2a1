using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Common.DSP4.Commands.OutputStruct.Set
{
    /// <summary>
    /// Writes the limiter block of one output channel as a raw byte payload.
    /// </summary>
    public class SetLimiter : BaseCommand
    {
        public PresetNumberEnum Preset { get; private set; }
        public DSPChannelIdentifier Channel { get; private set; }
        public byte[] Data { get; private set; }

        public SetLimiter(PresetNumberEnum preset, DSPChannelIdentifier channel, byte[] data)
        {
            Preset = preset;
            Channel = channel;
            Data = data;
        }
    }
}
