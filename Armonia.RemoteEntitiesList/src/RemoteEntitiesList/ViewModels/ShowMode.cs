/*
 * Selects which entity fields the list view sorts by.
 */
namespace Armonia.RemoteEntitiesList.ViewModels
{
    public enum ShowMode
    {
        Ip,
        ModelAndIp,
        ModelAndSerial,
        Serial,
        Na,
    }
}
