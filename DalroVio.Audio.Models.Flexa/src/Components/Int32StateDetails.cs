using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Models.Flexa
{
    /// <summary>
    /// Details of a whole-number state: a default, a lower limit, an upper limit when there is one,
    /// and the step the value moves by.
    /// </summary>
    public class Int32StateDetails : RangedStateDetails<int>
    {
        public Int32StateDetails(int defaultValue, int minimum, int? maximum, int step)
            : base(defaultValue, minimum, maximum ?? int.MaxValue)
        {
            Step = step;
        }

        /// <summary>
        /// The step the value moves by.
        /// </summary>
        public int Step { get; }
    }
}
