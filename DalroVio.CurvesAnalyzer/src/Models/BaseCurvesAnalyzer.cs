/*
 * Abstract base for analyzer backends that holds the shared endpoint state and leaves every
 * operation to subclasses. Subclasses put found endpoints into the thread-safe DiscoveredEndpoints
 * collection, which callers see through the read-only DiscoveredAnalyzers wrapper built over it.
 * Subclasses also set ConnectedEndpoint, which notifies only on an actual change.
 */
using DalroVio.BaseImplementations;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.CurvesAnalyzer.Enums;
using DalroVio.CurvesAnalyzer.Interfaces;
using DalroVio.CurvesAnalyzer.Models.Results;

namespace DalroVio.CurvesAnalyzer.Models {
  public abstract class BaseCurvesAnalyzer : DisposablePropertyChangedBase, ICurvesAnalyzer {
    public abstract string Id { get; }
    public abstract string Name { get; }

    public IReadOnlyObservableList<IAnalyzerEndpoint> DiscoveredAnalyzers { get; }
    public IAnalyzerEndpoint? ConnectedEndpoint {
      get => m_connectedEndpoint;
      protected set {
        if (m_connectedEndpoint == value) return;
        m_connectedEndpoint = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Mutable side of DiscoveredAnalyzers; only this class and its subclasses can add or remove
    /// endpoints.
    /// </summary>
    protected ThreadSafeObservableCollection<IAnalyzerEndpoint> DiscoveredEndpoints { get; }


    private IAnalyzerEndpoint? m_connectedEndpoint;


    protected BaseCurvesAnalyzer() {
      this.DiscoveredEndpoints = new();
      // The wrapper is created once over the same collection, so the property never needs
      // reassigning when subclasses change the endpoints.
      this.DiscoveredAnalyzers = DiscoveredEndpoints.AsReadOnly();
    }

    public abstract bool Connect(IAnalyzerEndpoint endpoint);
    public abstract bool Disconnect();
    public abstract void Discovery();
    public abstract double? ExecuteFindDelay(CurveInfos curveInfos);
    public abstract GetCurveDataResult? GetCurveData(CurveInfos curveInfos);
    public abstract GetLiveCurvesResult? GetCurves();
    public abstract GetCurveStatusResult? GetCurveStatus(CurveInfos curveInfos);
    public abstract GetGeneratorStatusResult? GetGeneratorStatus();
    public abstract bool SetCurveAverage(CurveInfos curveInfos, AverageEnum state);
    public abstract bool SetCurveDelayCompensation(CurveInfos curveInfos, double value);
    public abstract bool SetCurveDelayTracking(CurveInfos curveInfos, bool state);
    public abstract bool SetCurvePlayStatus(CurveInfos curveInfos, bool state);
    public abstract bool SetGeneratorLevel(double level);
    public abstract bool SetGeneratorPlayStatus(bool isPlay);
  }
}
