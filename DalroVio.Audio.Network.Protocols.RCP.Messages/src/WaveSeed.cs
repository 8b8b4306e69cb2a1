namespace DalroVio.Audio.Network.Protocols.RCP;

/// <summary>
/// Excitation wave of a QD-series wave samples request, sent as one hex digit; no caller names a
/// wave.
/// </summary>
public enum WaveSeed : byte
{
}
