using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Common.DSP4.Commands.AdjustFactorStruct
{
    /// <summary>
    /// Writes the calibration current scale factor of one channel.
    /// </summary>
    public class SetAdjustCurrentScaleFactor : BaseCommand
    {
        public DSPChannelIdentifier Channel { get; private set; }
        public float Value { get; private set; }

        public SetAdjustCurrentScaleFactor(DSPChannelIdentifier channel, float value)
        {
            Channel = channel;
            Value = value;
        }
    }
}
