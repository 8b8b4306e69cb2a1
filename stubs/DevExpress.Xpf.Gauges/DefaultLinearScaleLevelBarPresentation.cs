// Stand-in for DevExpress.Xpf.Gauges.DefaultLinearScaleLevelBarPresentation: the look of a linear gauge part, painted with Fill.
using System.Windows.Media;

namespace DevExpress.Xpf.Gauges
{
    public class DefaultLinearScaleLevelBarPresentation
    {
        public Brush Fill { get; set; }
    }
}
