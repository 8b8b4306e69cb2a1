using DalroVio.Audio.Common.Commands.InputEqualizer;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Network;

namespace DalroVio.Audio.Common.DSP4.Commands.Input
{
    /// <summary>
    /// Reads the board's input channel in one aggregated command, as GetOutputChannel reads an
    /// output channel: processing enable, mute and polarity, gain, delay and the layers' modes of
    /// the input equalizer (the board's single input, DSPChannelIdentifier.First).
    /// </summary>
    public class GetInputChannel : AggregatedCommand
    {
        public GetInputChannel() :
            base(new DalroVio.Entities.Command[]
            {
                new GetInputEnableProcessing(),
                new GetInputMuteAndPolarity(),
                new GetGain(DSPChannelIdentifier.First),
                new GetDelay(DSPChannelIdentifier.First),
                new GetLayersModes(DSPChannelIdentifier.First)
            })
        {
        }
    }
}
