namespace DalroVio.Network.Enums
{
    /// <summary>
    /// How the public event socket of the devices runs.
    /// </summary>
    public enum PublicEventSocketRunMode
    {
        /// <summary>The public event socket carries the device events alongside the command replies.</summary>
        Default,

        /// <summary>The public event socket only publishes; a device is checked with probe messages.</summary>
        OneWayPublish,
    }
}
