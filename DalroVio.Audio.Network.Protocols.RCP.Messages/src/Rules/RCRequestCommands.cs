namespace DalroVio.Audio.Network.Protocols.RCP.Rules;

/// <summary>
/// Message ids of the K-series requests. A reply carries the id of its request, so the ids are
/// the ones the K-series handler registers for the replies; each is the letter that
/// <see cref="MessagesIdentifiers"/> gives the same message.
/// </summary>
public enum RCRequestCommands : byte
{
    /// <summary>
    /// 'x': carries a command for an inner board; the reply is dispatched through the inner
    /// component registries.
    /// </summary>
    ForwardCommandToInnerDevice = 120,

    /// <summary>'J': reads, writes, erases or checks memory areas (<see cref="MessagesIdentifiers.RCP_COMMAND"/>).</summary>
    GenericRCPCommand = (byte)'J',

    /// <summary>'D': the K-series wave samples (<see cref="MessagesIdentifiers.GET_WAVE_SAMPLES_K"/>).</summary>
    ReturnWaveSamples = (byte)'D',

    /// <summary>'b' (<see cref="MessagesIdentifiers.SET_BROWNOUT_DETECTION"/>).</summary>
    SetBrownout = (byte)'b',

    /// <summary>'s' (<see cref="MessagesIdentifiers.SET_DEVICE_SERIAL"/>).</summary>
    SetDeviceSerialNumber = (byte)'s',

    /// <summary>'z' (<see cref="MessagesIdentifiers.SET_GROUPS"/>).</summary>
    SetFleetGroups = (byte)'z',

    /// <summary>'l' (<see cref="MessagesIdentifiers.SET_MODULE_TEMPERATURE_LED"/>).</summary>
    SetFrontPanelTempLed = (byte)'l',

    /// <summary>'Z' (<see cref="MessagesIdentifiers.SET_ROUTING"/>).</summary>
    SetInputRouting = (byte)'Z',

    /// <summary>'K' (<see cref="MessagesIdentifiers.SET_PARAMETERS"/>).</summary>
    SetParameters = (byte)'K',

    /// <summary>'h' (<see cref="MessagesIdentifiers.SET_VMAINS_HIGH"/>).</summary>
    SetVMainsHigh = (byte)'h',

    /// <summary>'o' (<see cref="MessagesIdentifiers.SET_VMAINS_LOW"/>).</summary>
    SetVMainsLow = (byte)'o'
}
