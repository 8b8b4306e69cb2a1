/*
 * Lets a type hand an IAnalyzersManager to its callers.
 */
namespace DalroVio.CurvesAnalyzer.Interfaces {
  public interface IProvideCurvesAnalyzersManager {
    public IAnalyzersManager CurvesAnalyzersManager { get; }
  }
}
