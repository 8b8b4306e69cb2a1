// Stand-in for DevExpress.Xpf.Gauges.DefaultArcScaleRangeBarPresentation: the default look of its kind of arc-scale part (Fill comes from PredefinedArcScaleRangeBarPresentation).
namespace DevExpress.Xpf.Gauges
{
    public class DefaultArcScaleRangeBarPresentation : PredefinedArcScaleRangeBarPresentation
    {
    }
}
