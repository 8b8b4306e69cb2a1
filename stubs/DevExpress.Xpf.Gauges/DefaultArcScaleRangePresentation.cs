// Stand-in for DevExpress.Xpf.Gauges.DefaultArcScaleRangePresentation: the default look of its kind of arc-scale part (Fill comes from PredefinedArcScaleRangePresentation).
namespace DevExpress.Xpf.Gauges
{
    public class DefaultArcScaleRangePresentation : PredefinedArcScaleRangePresentation
    {
    }
}
