// Stand-in for DevExpress.Xpf.Gauges.RangeValue: a range bound on a gauge scale.
namespace DevExpress.Xpf.Gauges
{
    public struct RangeValue
    {
        public RangeValue(double value, RangeValueType rangeType)
        {
            Value = value;
            RangeValueType = rangeType;
        }

        public double Value { get; }

        public RangeValueType RangeValueType { get; }
    }
}
