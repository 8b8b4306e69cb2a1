namespace DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap
{
    /// <summary>
    /// Armonia keys of the Mezzo map that the map and the Mezzo protocol both name: the map
    /// registers the area under the key, the protocol recognises the area's reads by it.
    /// </summary>
    public static class ArmoniaKey
    {
        /// <summary>
        /// The slow-meter standby flag (the state the device is in). The protocol reports it as
        /// "flexa.general.standby", the key the standby switch writes.
        /// </summary>
        public const string StandbyState = "flexa.readings.standbystate";
    }
}
