// Stand-in for DevExpress.Xpf.Gauges.DefaultLinearScaleRangeBarPresentation: the look of a linear gauge part, painted with Fill.
using System.Windows.Media;

namespace DevExpress.Xpf.Gauges
{
    public class DefaultLinearScaleRangeBarPresentation
    {
        public Brush Fill { get; set; }
    }
}
