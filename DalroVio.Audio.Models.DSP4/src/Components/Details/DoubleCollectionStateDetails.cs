/*
 * State details for a fixed-length collection of doubles: the public constructor builds a default
 * of the requested length and gives it to a coercer that accepts only collections of that length.
 */
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Generic;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Models.DSP4.Components.Details
{
    public class DoubleCollectionStateDetails : StateDetails<IEnumerable<double>>
    {
        #region Constructors

        public DoubleCollectionStateDetails(StateDescriptor Descriptor, int valuesCount) : this(Descriptor, GetDefaultCollection(valuesCount))
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// count must be at least 1 because index 0 is written; a count of 4 gives [1, 0, 0, 0].
        /// </summary>
        private static IEnumerable<double> GetDefaultCollection(int count)
        {
            var defaultValues = new double[count];
            defaultValues[0] = 1d;
            return defaultValues;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The same default instance serves as the state default and as the coercer's fallback.
        /// </summary>
        private DoubleCollectionStateDetails(StateDescriptor Descriptor, IEnumerable<double> defaultValue) : base(Descriptor, defaultValue, new DoubleCollectionValueCoercer(defaultValue))
        {
        }

        #endregion
        #region DoubleCollectionValueCoercer
        private class DoubleCollectionValueCoercer : ValueCoercer<IEnumerable<double>>
        {
            public DoubleCollectionValueCoercer(IEnumerable<double> defaultValue)
            {
                m_Default = defaultValue;
            }

            /// <summary>
            /// Null, or any collection whose count differs, becomes the default: a 3-element value
            /// against a 4-element default yields [1, 0, 0, 0]. A matching length passes through
            /// unchanged, its numbers unchecked.
            /// </summary>
            public override IEnumerable<double> Coerce(IEnumerable<double> value, object parameter)
            {
                if (value == null)
                {
                    return m_Default;
                }
                if (value.Count() == m_Default.Count())
                {
                    return value;
                }
                return m_Default;
            }

            private readonly IEnumerable<double> m_Default;
        }
        #endregion
    }
}
