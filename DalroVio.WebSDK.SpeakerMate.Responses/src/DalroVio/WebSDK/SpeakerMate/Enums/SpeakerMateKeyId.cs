namespace DalroVio.WebSDK.SpeakerMate.Enums;

/// <summary>
///     The keys of the SpeakerMate entries that the Read and Write services get and set.
/// </summary>
public enum SpeakerMateKeyId
{
    Name,
    Note,
    Position,
    OrientationVector,
    Temperature,
    ExternalAnalogInput
}
