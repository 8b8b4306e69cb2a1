namespace DalroVio.Audio.Protocols.Flexa.v1.Helpers
{
    /// <summary>
    /// Key conversion of the V1 handler.
    /// </summary>
    public static class KeyExtensions
    {
        /// <summary>
        /// The device tree path of an Armonia key ("flexa.name" gives "/Device/..."). A key the
        /// table does not hold is already a device path (raw commands carry one) and is kept.
        /// </summary>
        public static string ToFlexa(this string armoniaKey)
        {
            return DalroVio.Audio.Common.Flexa.Helpers.ProtocolHelperV1.ToX8(armoniaKey, out _) ?? armoniaKey;
        }
    }
}
