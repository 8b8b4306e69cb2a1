/*
 * Snapshot of the signal generator's playback state, noise name and gain.
 */
namespace DalroVio.CurvesAnalyzer.Models.Results {
  public record GetGeneratorStatusResult(bool IsPlay, string NoiseName, double Gain);
}
