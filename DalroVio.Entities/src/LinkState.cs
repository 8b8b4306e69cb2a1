namespace DalroVio.Entities
{
    /// <summary>
    /// State of the link between an entity and its device: not linked to any device, linked but the
    /// device is not reachable, or linked and reachable.
    /// </summary>
    public enum LinkState
    {
        NotLinked,
        NotActive,
        Active,

        /// <summary>
        /// Name another version gives to <see cref="NotActive"/>.
        /// </summary>
        Inactive = NotActive,

        /// <summary>
        /// Name another version gives to <see cref="Active"/>.
        /// </summary>
        CORRECT = Active,

        /// <summary>
        /// Name another version gives to <see cref="Active"/>.
        /// </summary>
        Up = Active,

        Online = Active,

        Linked = Active,
        Disconnected = NotActive,

        /// <summary>
        /// Name DalroVio.Audio.Models.PhysicalControls's Verso entity gives to <see cref="NotActive"/> (its offline alarm).
        /// </summary>
        Down = NotActive,
        Established = Active,

        // Names DalroVio.Audio.Models.Windows.Converters's alarms and on/off converters give: the normal (linked, active) state, as the sibling
        // alarms converter of 040 reads Linked; on and off.
        Normal = Active,
        On = Active,
        Off = NotActive,

        // DalroVio.Audio.Models.QuattroCanaliNonDSP's non-DSP amplifiers' name for the linked state their periodic polls wait for.
        Initialized = Active,

        // Names Armonia.UI.ViewModels's views-host wrapper reads (another version): a link not yet answering, a failed
        // (inactive) link and a supported (active) one.
        Created = NotLinked,
        Failed = NotActive,
        Supported = Active,

        // The name Armonia.Workspace's design match mode gives to NotLinked (an entity linked to no device).
        None = NotLinked
    }

}
