namespace DalroVio.Network.EventArguments
{
    /// <summary>
    /// The busy state of a link changed: a busy link is waiting for a reply and takes no other command.
    /// </summary>
    public class LinkBusyStatusEventArgs : EventArgs
    {
        public bool IsBusy { get; }

        public LinkBusyStatusEventArgs(bool isBusy)
        {
            IsBusy = isBusy;
        }
    }
}
