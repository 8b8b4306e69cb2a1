namespace DalroVio.Entities.ActiveSpeakers;

/// <summary>
/// Marker on an active speaker entity (a speaker with its own amplification and processing).
/// </summary>
public interface IActiveSpeaker
{
}
