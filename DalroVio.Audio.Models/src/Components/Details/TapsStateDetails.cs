using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Generic;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Models.Components.Details
{
    /// <summary>
    /// Represents a component detail that contains simpleFIR taps
    /// </summary>
    public class TapsStateDetails : StateDetails<IEnumerable<double>>
    {
        /// <summary>
        /// Unit impulse: the first tap is 1 and the rest are 0, for example count 4 gives
        /// [1,0,0,0]. A count of 0 throws IndexOutOfRangeException.
        /// </summary>
        private static IEnumerable<double> GetDefaultTaps(int count)
        {
            double[] result = new double[count];
            result[0] = 1;
            return result;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="TapsStateDetails"/> that uses a unit impulse as default
        /// </summary>
        /// <param name="descriptor">The <see cref="StateDescriptor"/> instance</param>
        /// <param name="tapsCount">The number of taps</param>
        public TapsStateDetails(StateDescriptor descriptor, int tapsCount)
            : this(descriptor, GetDefaultTaps(tapsCount))
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="TapsStateDetails"/>
        /// </summary>
        /// <param name="descriptor">The <see cref="StateDescriptor"/> instance</param>
        /// <param name="defaultValue">The default taps</param>
        private TapsStateDetails(StateDescriptor descriptor, IEnumerable<double> defaultValue)
            : base(descriptor, defaultValue, new TapsValueCoercer(defaultValue))
        {
        }

        private class TapsValueCoercer : ValueCoercer<IEnumerable<double>>
        {
            private readonly IEnumerable<double> m_Default;

            public TapsValueCoercer(IEnumerable<double> defaultValue)
            {
                m_Default = defaultValue;
            }

            /// <summary>
            /// Null input and input with a tap count that differs from the default both fall back
            /// to the default taps. Only input with the same length is kept.
            /// </summary>
            public override IEnumerable<double> Coerce(IEnumerable<double> value, object parameter)
            {
                if (value == null)
                {
                    return m_Default;
                }

                // Both sequences are fully enumerated to count their items.
                if (value.Count() == m_Default.Count())
                {
                    return value;
                }

                return m_Default;
            }
        }
    }
}
