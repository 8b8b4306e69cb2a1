/*
 * Snapshot of a curve's tracking, delay, playback, averaging and trace color.
 */
using DalroVio.CurvesAnalyzer.Enums;

namespace DalroVio.CurvesAnalyzer.Models.Results {
  public record GetCurveStatusResult(bool IsTracking, double Delay, bool IsPlay, AverageEnum Average, string TraceColor);
}
