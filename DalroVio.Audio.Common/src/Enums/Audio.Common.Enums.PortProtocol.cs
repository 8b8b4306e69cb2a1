namespace DalroVio.Audio.Common.Enums;

/// <summary>
/// The value selects the protocol and network each port carries.
/// </summary>
public enum PortProtocol {
    /// <summary>
    /// Uizzy protocol going directly to A network
    /// </summary>
    Control = 0,

    /// <summary>
    /// Dante protocol going directly to A network (Primary)
    /// </summary>
    Dante = 1,

    /// <summary>
    /// Dante protocol going directly to S network (Secondary)
    /// </summary>
    DanteSecondary = 2,

    /// <summary>
    /// Aes 67 protocol going directly to A network
    /// </summary>
    Aes67 = 3,

    /// <summary>
    /// The AES3 (KAESOP) board's network port of a K amplifier (value not given by the sources).
    /// </summary>
    AES3 = 4,

    /// <summary>
    /// The Ethernet bridge of an Adau amplifier (value not given by the sources).
    /// </summary>
    kAESOPoverEthernetLantronix = 5,

    // The DSP4 board's network interface (094); value not given by the sources.
    Channel1 = 6,

    /// <summary>
    /// The Ethernet port of a Flexa amplifier, which carries control and Dante routing (value not given by the sources).
    /// </summary>
    RoutingDante,

    /// <summary>
    /// The name the Flexa entity uses for Aes67.
    /// </summary>
    AES67 = Aes67,

    /// <summary>
    /// The synchronization link of a touch panel (050; value not given by the sources: numbered after RoutingDante).
    /// </summary>
    SyncOverTCP = 8,

    /// <summary>
    /// The first Ethernet interface of a Verso (050; value not given by the sources).
    /// </summary>
    Eth0 = 9,

    /// <summary>
    /// The TCP control port of a non-DSP Quattrocanali/Duecanali amplifier (016; value not given by the sources).
    /// </summary>
    Tcp = 10,
}

