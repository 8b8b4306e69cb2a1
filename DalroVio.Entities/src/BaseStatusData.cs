namespace DalroVio.Entities {
  /// <summary>
  /// Explicit values 0 and 1. Keep them stable if they are persisted or exchanged.
  /// </summary>
  public enum BaseStatusData {
    Supported = 0,
    Unsupported = 1,
    DataNotValid,
    Incompatible,

    // Names DalroVio.Audio.Models.Adau's Adau entity and channel give to the supported and not-valid results.
    Valid = Supported,
    ValidationPassed = Supported,
    Invalid = DataNotValid,
    ValidationFailed = DataNotValid,
    // Names DalroVio.Audio.Models.Flexa's Flexa blocks give to the results; NoData is new (value after Incompatible).
    NoData = Incompatible + 1,
    NotSupported = Unsupported,
    NotValid = DataNotValid,
    BadData = DataNotValid,
    GoodData = Supported,
    ExistingData = Supported,

    // DalroVio.Audio.Models.Ipal's IPAL wrapper: None is the supported result; Blocking (value not given by the sources) refuses a
    // status locked by another password.
    None = Supported,
    Blocking = Incompatible + 2,
    // DalroVio.Audio.Models.Flexa's limiters copy/paste helper: the failed check (DataNotValid).
    Fault = DataNotValid,
    // DalroVio.Audio.Models.Flexa's manufacturer equalizer: the accepted status (Supported).
    Normal = Supported
  }

}
