namespace DalroVio.Network.EventArguments
{
    public delegate void LinkBusyStatusChangedEventHandler(object sender, LinkBusyStatusEventArgs eventArgs);
}
