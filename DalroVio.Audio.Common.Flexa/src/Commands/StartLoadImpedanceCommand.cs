namespace DalroVio.Audio.Common.Flexa.Commands
{
    /// <summary>
    /// Starts the load impedance measurement of one channel; GetLoadImpedanceCommand reads its
    /// result.
    /// </summary>
    public class StartLoadImpedanceCommand : BaseCommand
    {
        //0 for ch A, 1 for ch B
        public int Channel { get; }

        public StartLoadImpedanceCommand(int channel)
            : base()
        {
            Channel = channel;
        }
    }
}
