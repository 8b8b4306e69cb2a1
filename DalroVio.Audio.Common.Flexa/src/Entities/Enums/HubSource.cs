namespace DalroVio.Audio.Common.Flexa.Entities.Enums
{
    /// <summary>
    /// Source selection of a hub's system mode. No caller names a member: the device's number
    /// passes through.
    /// </summary>
    public enum HubSource
    {
    }
}
