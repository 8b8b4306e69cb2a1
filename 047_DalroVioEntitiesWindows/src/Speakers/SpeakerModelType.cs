using DalroVio.CustomAttributes;

namespace DalroVio.Entities.Windows.Speakers
{
    public enum SpeakerModelType
    {
        /// <summary>
        /// Order values differ from declaration order; Wedge and Column both have 7.
        /// </summary>
        [Order(Order = 3)]
        LineArray,
        [Order(Order = 2)]
        SingleSub,
        [Order(Order = 5)]
        DoubleSub,
        [Order(Order = 1)]
        PointSource,
        [Order(Order = 7)]
        Wedge,
        [Order(Order = 4)]
        MediumSub,
        [Order(Order = 6)]
        CardioStack,
        [Order(Order = 7)]
        Column,
        [Order(Order = 8)]
        Ceiling,
        [Order(Order = 9)]
        Mover,
    }
}
