using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Common.DSP4.Commands.OutputStruct.Set
{
    /// <summary>
    /// Writes the custom FIR taps of one output channel; the protocol sends them in portions.
    /// </summary>
    public class SetOutputTaps : BaseCommand
    {
        public PresetNumberEnum Preset { get; private set; }
        public DSPChannelIdentifier Channel { get; private set; }
        public double[] Taps { get; private set; }

        public SetOutputTaps(PresetNumberEnum preset, DSPChannelIdentifier channel, double[] taps)
        {
            Preset = preset;
            Channel = channel;
            Taps = taps;
        }
    }
}
