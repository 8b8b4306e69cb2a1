namespace DalroVio.CurvesAnalyzer.Interfaces {
  /// <summary>
  /// For objects that refresh their own state on demand by reading from the active analyzer.
  /// </summary>
  public interface IAnalyzerUpdatable {
    /// <summary>
    /// Updates the object with the data coming from the curves analyzer
    /// </summary>
    /// <returns>True if the update was successful, false otherwise</returns>
    bool UpdateFromAnalyzer();
  }
}
