namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Internal;

/// <summary>
/// The input at which the frequency response is sampled in a K-series wave samples request, sent as one hex ASCII byte; no caller names one.
/// </summary>
public enum WaveSamplesInput : byte
{
}
