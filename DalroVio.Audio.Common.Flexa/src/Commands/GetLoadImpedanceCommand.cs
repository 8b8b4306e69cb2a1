namespace DalroVio.Audio.Common.Flexa.Commands
{
    /// <summary>
    /// Channel is fixed once the command is created.
    /// </summary>
    public class GetLoadImpedanceCommand : BaseCommand
    {
        //0 for ch A, 1 for ch B
        public int Channel { get; }

        public GetLoadImpedanceCommand(int channel)
            : base()
        {
            Channel = channel;
        }
    }
}
