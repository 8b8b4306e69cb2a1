namespace DalroVio.Audio.Common.DSP4
{
    /// <summary>
    /// Routing mode of the A and B inputs, sent as a 32-bit integer. The sources name no member and give no wire value; the device's numbers pass through unchanged.
    /// </summary>
    public enum RoutingModeEnum
    {
    }
}
