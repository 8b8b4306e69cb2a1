namespace DalroVio.Audio.Common.Flexa.Enums
{
    /// <summary>
    /// Dante firmware configurations a device can load; each loadable one carries its channel
    /// counts in a DanteConfigAttribute, Disabled carries none.
    /// </summary>
    public enum DanteConfig
    {
        Disabled,
        [DanteConfigAttribute(1, 1)]
        _1Tx1Rx,
        [DanteConfigAttribute(2, 2)]
        _2Tx2Rx,
        [DanteConfigAttribute(4, 4)]
        _4Tx4Rx,
        STEREO,
        THREE_CHANNELS,
        PARALLEL,
        // The redundant-link configuration with a control network that DalroVio.Audio.Models.Flexa.ViewModels's Dante configuration screen
        // checks (value not given by the sources).
        ControlNetworkAndFulldanteRedundantLinkMode,
    }
}
