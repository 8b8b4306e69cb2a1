namespace DalroVio.Network.Abstraction
{
    /// <summary>
    /// How a network interface gets its IP address. The device families name the two modes in
    /// their own words, so those names are aliases of Dhcp (address given automatically) and
    /// Static (address set by hand).
    /// </summary>
    public enum NetworkRouting
    {
        /// <summary>
        /// No mode given, e.g. settings that leave the addressing as it is.
        /// </summary>
        Undefined = 0,
        Dhcp = 1,
        Static = 2,

        DHCP = Dhcp,
        Dynamic = Dhcp,
        DynamicIp = Dhcp,
        DHCPorAutoIP = Dhcp,
        Auto = Dhcp,
        AUTO = Dhcp,
        Automatic = Dhcp,

        STATIC = Static,
        Manual = Static
    }
}
