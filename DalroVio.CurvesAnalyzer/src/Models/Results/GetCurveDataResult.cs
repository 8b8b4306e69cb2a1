/*
 * Holds one curve's sampled data as four lists, frequencies, magnitude, phase and coherence. The
 * constructor stores the given lists without copying them or checking their lengths.
 */
using System.Collections.Generic;

namespace DalroVio.CurvesAnalyzer.Models.Results {
  public class GetCurveDataResult {
    public IReadOnlyList<float> Coherence { get; }
    public IReadOnlyList<float> Frequencies { get; }
    public IReadOnlyList<float> Magnitude { get; }
    public IReadOnlyList<float> Phase { get; }


    /// <summary>
    /// Arguments go frequencies, magnitude, phase, coherence.
    /// </summary>
    public GetCurveDataResult(IReadOnlyList<float> frequencies, IReadOnlyList<float> magnitude, IReadOnlyList<float> phase, IReadOnlyList<float> coherence) {
      this.Frequencies = frequencies;
      this.Magnitude = magnitude;
      this.Phase = phase;
      this.Coherence = coherence;
    }
  }
}
