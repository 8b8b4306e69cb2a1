// Stand-in for DevExpress.Xpf.Gauges.PredefinedArcScaleRangePresentation: the look of a gauge part, painted with Fill.
using System.Windows.Media;

namespace DevExpress.Xpf.Gauges
{
    public class PredefinedArcScaleRangePresentation
    {
        public Brush Fill { get; set; }
    }
}
