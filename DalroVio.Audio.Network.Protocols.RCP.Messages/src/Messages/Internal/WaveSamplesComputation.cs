namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Internal;

/// <summary>
/// The metric used while sampling in a K-series wave samples request, sent as one hex ASCII byte; no caller names one.
/// </summary>
public enum WaveSamplesComputation : byte
{
}
