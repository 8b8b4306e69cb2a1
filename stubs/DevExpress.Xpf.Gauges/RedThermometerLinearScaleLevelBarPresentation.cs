// Stand-in for DevExpress.Xpf.Gauges.RedThermometerLinearScaleLevelBarPresentation: the look of a gauge part, painted with Fill.
using System.Windows.Media;

namespace DevExpress.Xpf.Gauges
{
    public class RedThermometerLinearScaleLevelBarPresentation
    {
        public Brush Fill { get; set; }
    }
}
