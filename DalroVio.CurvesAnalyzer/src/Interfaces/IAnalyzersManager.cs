/*
 * Contract for a registry of curves analyzers that exposes one active analyzer with change
 * notification, and registers, unregisters, activates or deactivates analyzers by Id.
 */
using System.ComponentModel;
using DalroVio.Collections.ObjectModel;

namespace DalroVio.CurvesAnalyzer.Interfaces {
  public interface IAnalyzersManager : INotifyPropertyChanged {
    public ICurvesAnalyzer? ActiveAnalyzer { get; }
    IReadOnlyObservableCollection<ICurvesAnalyzer> AvailableAnalyzers { get; }

    bool ActivateAnalyzer(string analyzerId);
    bool DeactivateAnalyzer();
    bool RegisterAnalyzer(ICurvesAnalyzer analyzer);
    bool UnregisterAnalyzer(string analyzerId);
  }
}
