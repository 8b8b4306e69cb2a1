namespace DalroVio.Audio.Common.Flexa.Commands
{
    /// <summary>
    /// Channel takes the values described in the comment below.
    /// </summary>
    public class ResetLiveImpedanceCommand : BaseCommand
    {
        //0 for ch A, 1 for ch B
        public int Channel { get; set; }

        public ResetLiveImpedanceCommand(int channel) 
        {
            Channel = channel;
        }
    }
}
