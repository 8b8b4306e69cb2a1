// Stand-in for DevExpress.Xpf.Gauges.RangeValueType: whether a RangeValue is a scale value or a percentage of the scale.
namespace DevExpress.Xpf.Gauges
{
    public enum RangeValueType
    {
        Absolute,
        Percent
    }
}
