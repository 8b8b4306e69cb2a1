using DalroVio.CustomAttributes;

namespace DalroVio.Windows.Speakers
{
    /// <summary>
    /// This enum describes <see cref="ISpeakerModel"/> types, the UI uses 
    /// this enum to ask for the proper model
    /// </summary>
    public enum SpeakerModelType
    {
        /// <summary>
        /// The Order attributes set the display sequence, which differs from the declaration order.
        /// PointSource comes first with 1.
        /// </summary>
        [Order(3)]
        LineArray, 

        [Order(2)]
        SingleSub,

        [Order(5)]
        DoubleSub,

        [Order(1)]
        PointSource,

        /// <summary>
        /// Wedge and Column both use Order 7, so the order between the two of them is not fixed by
        /// the attribute.
        /// </summary>
        [Order(7)]
        Wedge,

        [Order(4)]
        MediumSub,

        [Order(6)]
        CardioStack,

        [Order(7)]
        Column,

        /// <summary>
        /// Ceiling and Mover come last with 8 and 9.
        /// </summary>
        [Order(8)]
        Ceiling,

        [Order(9)]
        Mover,

        Mute
    }
}
