using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Common.DSP4.Commands.AdjustFactorStruct
{
    /// <summary>
    /// Writes the calibration output capacitor value of one channel.
    /// </summary>
    public class SetAdjustOutputCapacitorValue : BaseCommand
    {
        public DSPChannelIdentifier Channel { get; private set; }
        public float Value { get; private set; }

        public SetAdjustOutputCapacitorValue(DSPChannelIdentifier channel, float value)
        {
            Channel = channel;
            Value = value;
        }
    }
}
