namespace DalroVio.Entities {
  /// <summary>
  /// Explicit values 0 and 1. Keep them stable if they are persisted or exchanged.
  /// </summary>
  public enum BaseStatusData {
    Supported = 0,
    Unsupported = 1,
    DataNotValid,
    Incompatible
  }
}
