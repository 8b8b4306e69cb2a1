// Stand-in for DevExpress.Xpf.Gauges.PredefinedArcScaleRangeBarPresentation: the look of a gauge part, painted with Fill.
using System.Windows.Media;

namespace DevExpress.Xpf.Gauges
{
    public class PredefinedArcScaleRangeBarPresentation
    {
        public Brush Fill { get; set; }
    }
}
