/*
 * Basic endpoint with a fixed Id and a Name that subclasses may change. A property change is
 * raised only when the new name differs, and never from the constructor.
 */
using DalroVio.BaseImplementations;
using DalroVio.CurvesAnalyzer.Interfaces;

namespace DalroVio.CurvesAnalyzer.Models {
  public class AnalyzerEndpoint : PropertyChangedBase, IAnalyzerEndpoint {
    public string Id { get; }
    public string Name {
      get => m_name;
      protected set {
        if (m_name == value) return;
        m_name = value;
        OnPropertyChanged();
      }
    }

    private string m_name;


    public AnalyzerEndpoint(string id, string name) {
      this.Id = id;
      this.m_name = name;
    }
  }
}
