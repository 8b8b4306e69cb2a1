/*
 * Lists the curves reported as live. The constructor copies the input into a read-only list, so
 * later changes to the source aren't seen.
 */
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.CurvesAnalyzer.Models.Results {
  public class GetLiveCurvesResult {
    public IReadOnlyList<CurveInfos> Curves { get; }


    public GetLiveCurvesResult(IEnumerable<CurveInfos> curves) {
      this.Curves = curves.ToList().AsReadOnly();
    }
  }
}
