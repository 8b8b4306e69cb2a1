namespace DalroVio.Audio.Network.Protocols.RCP;

/// <summary>
/// State of the temperature LED as the voltages status replies report it, the raw byte kept as it
/// came; no caller names a state.
/// </summary>
public enum LedStatus : byte
{
}
