// Stand-in for DevExpress.Xpf.Gauges.DefaultLinearScaleRangePresentation: the look of a linear gauge part, painted with Fill.
using System.Windows.Media;

namespace DevExpress.Xpf.Gauges
{
    public class DefaultLinearScaleRangePresentation
    {
        public Brush Fill { get; set; }
    }
}
