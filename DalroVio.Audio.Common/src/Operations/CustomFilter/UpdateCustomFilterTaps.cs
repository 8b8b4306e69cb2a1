/*
 * Carries a block of custom filter tap coefficients for one channel, starting at a base index, as
 * an operation fixed at construction.
 */
using DalroVio.Audio.Common.KDSP;
using DalroVio.Entities;
using System;

namespace DalroVio.Audio.Common.Operations.CustomFilter
{
    public class UpdateCustomFilterTaps : Operation
    {
        private readonly int m_BaseIndex;
        private readonly DSPChannelIdentifier m_Channel;
        private readonly double[] m_Taps;

        public double[] Taps
        {
            get
            {
                return m_Taps;
            }
        }

        public int BaseIndex
        {
            get
            {
                return m_BaseIndex;
            }
        }

        public DSPChannelIdentifier Channel
        {
            get
            {
                return m_Channel;
            }
        }

        /// <summary>
        /// Because of params, callers can pass values inline or as an array. Either way they are
        /// copied into a new array, so later changes to the caller's array do not reach this
        /// operation. If null is passed, Taps stays null.
        /// </summary>
        public UpdateCustomFilterTaps(DSPChannelIdentifier channel, int baseIndex, params double[] taps)
            : base()
        {
            m_Channel = channel;
            m_BaseIndex = baseIndex;

            if (taps != null)
            {
                m_Taps = new double[taps.Length];
                taps.CopyTo(m_Taps, 0);
            }
        }
    }
}
