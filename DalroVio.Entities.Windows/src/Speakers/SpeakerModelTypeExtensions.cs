namespace DalroVio.Entities.Windows.Speakers
{
    /// <summary>
    /// Which speaker types are subwoofers and which are tops (the full-range types hung or placed
    /// above them), as the Flexa views' Sub/Top visibility converters ask.
    /// </summary>
    public static class SpeakerModelTypeExtensions
    {
        public static bool IsSub(this SpeakerModelType type)
        {
            switch (type)
            {
                case SpeakerModelType.SingleSub:
                case SpeakerModelType.DoubleSub:
                case SpeakerModelType.MediumSub:
                case SpeakerModelType.CardioStack:
                case SpeakerModelType.Subwoofer:
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsTop(this SpeakerModelType type)
        {
            switch (type)
            {
                case SpeakerModelType.LineArray:
                case SpeakerModelType.PointSource:
                case SpeakerModelType.Wedge:
                case SpeakerModelType.Column:
                case SpeakerModelType.Ceiling:
                case SpeakerModelType.Mover:
                case SpeakerModelType.ColumnTall:
                case SpeakerModelType.DoubleColumn:
                case SpeakerModelType.DoubleColumnExtraTall:
                case SpeakerModelType.DoubleColumnSlim:
                case SpeakerModelType.DoubleColumnTall:
                case SpeakerModelType.FullLine:
                case SpeakerModelType.TallWedge:
                    return true;
                default:
                    return false;
            }
        }
    }
}
