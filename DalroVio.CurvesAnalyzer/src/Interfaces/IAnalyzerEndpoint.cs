/*
 * Describes an endpoint an analyzer can connect to, by Id and Name.
 */
namespace DalroVio.CurvesAnalyzer.Interfaces {
  public interface IAnalyzerEndpoint {
    public string Id { get; }
    public string Name { get; }
  }
}
