using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Common.DSP4.Commands.AdjustFactorStruct
{
    /// <summary>
    /// Writes the calibration output scale factor of one channel.
    /// </summary>
    public class SetAdjustOutputScaleFactor : BaseCommand
    {
        public DSPChannelIdentifier Channel { get; private set; }
        public float Value { get; private set; }

        public SetAdjustOutputScaleFactor(DSPChannelIdentifier channel, float value)
        {
            Channel = channel;
            Value = value;
        }
    }
}
