namespace DalroVio.WebSDK.SpeakerMate.Enums;

/// <summary>
///     The error codes a SpeakerMate reply reports in its <see cref="Models.SpeakerMateError"/>.
/// </summary>
public enum SpeakerMateErrorCode
{
    NotFound,
    InvalidFormat,
    OutOfRange,
    IneligibleCommand,
    Busy,
    Timeout,
    MissingData,
    Internal,
    NotSupported,
    ChunkCrc
}
