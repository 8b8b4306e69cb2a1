/*
 * Identifies one curve by name, group and spectrum flag; records compare by value.
 */
namespace DalroVio.CurvesAnalyzer.Models.Results {
  public record CurveInfos(string Name, bool IsSpectrum, string GroupName);
}
