/*
 * Keeps a registry of analyzers keyed by their Id and tracks at most one active analyzer, raising
 * a property change when it switches. Activating a different analyzer disconnects the current one
 * before the swap. Unregistering first deactivates the analyzer if it is active, then disconnects
 * it and removes it. AvailableAnalyzers is the dictionary's observable values view, so it follows
 * registrations.
 */
using DalroVio.BaseImplementations;
using DalroVio.Collections.ObjectModel;
using DalroVio.CurvesAnalyzer.Interfaces;
using DalroVio.Extensions;

namespace DalroVio.CurvesAnalyzer {
  public class AnalyzersManager : PropertyChangedBase, IAnalyzersManager {
    private readonly ObservableDictionary<string, ICurvesAnalyzer> m_analyzers;

    public ICurvesAnalyzer? ActiveAnalyzer {
      get => m_activeAnalyzer;
      private set {
        if (m_activeAnalyzer == value) return;
        m_activeAnalyzer = value;
        OnPropertyChanged();
      }
    }
    private ICurvesAnalyzer? m_activeAnalyzer;
    public IReadOnlyObservableCollection<ICurvesAnalyzer> AvailableAnalyzers { get; }


    public AnalyzersManager() {
      this.m_analyzers = new();
      this.AvailableAnalyzers = m_analyzers.Values;
    }


    public bool ActivateAnalyzer(string analyzerId) {
      if (!m_analyzers.TryGetValue(analyzerId, out var analyzer)) return false;
      // Re-activating the current analyzer succeeds without disconnecting it.
      if (ActiveAnalyzer == analyzer) return true;
      ActiveAnalyzer?.Disconnect();
      ActiveAnalyzer = analyzer;
      return true;
    }
    /// <summary>
    /// Returns true even when nothing was active.
    /// </summary>
    public bool DeactivateAnalyzer() {
      ActiveAnalyzer?.Disconnect();
      ActiveAnalyzer = null;
      return true;
    }


    public bool RegisterAnalyzer(ICurvesAnalyzer analyzer) {
      return analyzer is not null && m_analyzers.AddIfNotExist(analyzer.Id, analyzer);
    }
    public bool UnregisterAnalyzer(string analyzerId) {
      var active = ActiveAnalyzer;
      if (active != null && active.Id == analyzerId) DeactivateAnalyzer();
      if (m_analyzers.TryGetValue(analyzerId, out var analyzer)) analyzer.Disconnect();
      return m_analyzers.Remove(analyzerId);
    }
  }
}
