namespace DalroVio.Audio.Common.Flexa.Operations
{
    /// <summary>
    /// Auto-setup gain and sensitivity read back for one channel.
    /// </summary>
    public class ReadAutosetupGainSensOperation : BaseOperation
    {
        public double Gain { get; private set; }
        public double Sensitivity { get; private set; }
        public int Channel { get; private set; }

        public ReadAutosetupGainSensOperation(int channel, double gain, double sensitivity) : base()
        {
            Channel = channel;
            Gain = gain;
            Sensitivity = sensitivity;
        }
    }
}
