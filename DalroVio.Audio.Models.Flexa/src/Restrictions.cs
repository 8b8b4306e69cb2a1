namespace DalroVio.Audio.Models.Flexa
{
    /// <summary>
    /// Restriction ids of the network blocks a Flexa model may restrict (a restricted block's
    /// id, lower case, as its RestrictId holds it). The values are not given by the sources: they
    /// are the blocks' dotted paths.
    /// </summary>
    public static class Restrictions
    {
        public const string NetinConfigIpModeDhcp = "netin.config.ipmode.dhcp";

        public const string NetoutConfigIpModeDhcp = "netout.config.ipmode.dhcp";

        public const string ScpOutConfigRedundantPortIp = "scpout.config.redundantport.ip";

        public const string ScpInConfigRedundantPortIp = "scpin.config.redundantport.ip";
    }
}
