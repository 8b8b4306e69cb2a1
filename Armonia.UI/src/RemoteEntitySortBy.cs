/*
 * Sort keys for IShell.AddAndLinkAll, whose default is ModelSerial.
 */
namespace Armonia.UI
{
    public enum RemoteEntitySortBy
    {
        Name,
        ModelSerial,
        IP,
        Serial,
        ModelAndIp,
    }
}
