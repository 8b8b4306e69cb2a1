namespace DalroVio.Audio.Network.Protocols.RCP;

/// <summary>
/// Polarity of the excitation of a QD-series wave samples request, sent as one hex digit; no
/// caller names a polarity.
/// </summary>
public enum Polarity : byte
{
}
