namespace DalroVio.Entities {
  /// <summary>
  /// Explicit values 0 and 1. Keep them stable if they are persisted or exchanged.
  /// </summary>
  public enum BaseStatusData {
    Supported = 0,
    Unsupported = 1,
    DataNotValid,
    Incompatible,

    // Names 147's Adau entity and channel give to the supported and not-valid results.
    Valid = Supported,
    ValidationPassed = Supported,
    Invalid = DataNotValid,
    ValidationFailed = DataNotValid
  }
}
