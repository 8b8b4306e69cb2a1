/*
 * Defines one analyzer backend. Discovery fills DiscoveredAnalyzers with endpoints, Connect binds
 * one of them as ConnectedEndpoint, and Disconnect releases it. CurveInfos values, such as those
 * in GetCurves results, address the per-curve queries and setters for data, status, averaging,
 * delay tracking, delay compensation and playback. Separate members read and drive the signal
 * generator's level and playback. Query results are nullable.
 */
using System.ComponentModel;
using DalroVio.Collections.ObjectModel;
using DalroVio.CurvesAnalyzer.Enums;
using DalroVio.CurvesAnalyzer.Models.Results;

namespace DalroVio.CurvesAnalyzer.Interfaces {
  public interface ICurvesAnalyzer : INotifyPropertyChanged {
    public IAnalyzerEndpoint? ConnectedEndpoint { get; }
    public IReadOnlyObservableList<IAnalyzerEndpoint> DiscoveredAnalyzers { get; }
    public string Id { get; }
    public string Name { get; }


    public bool Connect(IAnalyzerEndpoint endpoint);
    public bool Disconnect();
    public void Discovery();
    public double? ExecuteFindDelay(CurveInfos curveInfos);
    public GetCurveDataResult? GetCurveData(CurveInfos curveInfos);
    public GetLiveCurvesResult? GetCurves();
    public GetCurveStatusResult? GetCurveStatus(CurveInfos curveInfos);
    public GetGeneratorStatusResult? GetGeneratorStatus();
    public bool SetCurveAverage(CurveInfos curveInfos, AverageEnum state);
    public bool SetCurveDelayCompensation(CurveInfos curveInfos, double value);
    public bool SetCurveDelayTracking(CurveInfos curveInfos, bool state);
    public bool SetCurvePlayStatus(CurveInfos curveInfos, bool state);
    public bool SetGeneratorLevel(double level);
    public bool SetGeneratorPlayStatus(bool state);
  }
}
