/*
 * Immutable snapshot of one equalizer filter on a DSP channel. It holds an id, a type, a layer,
 * two separate on/off flags, and two parameter sets, A and B, each made of a frequency, a slope
 * and a gain. The constructor copies every argument into a readonly field, and the getters expose
 * them unchanged.
 */
using DalroVio.Audio.Common.KDSP;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Operations.InputEqualizer
{
    public class UpdateFilter : Operation
    {
        private readonly DSPChannelIdentifier m_Channel;
        private readonly uint m_FilterId;

        /// <summary>
        /// Each float parameter comes in an A and a B variant. Both sets are stored whatever the
        /// filter type is.
        /// </summary>
        private readonly float m_FrequencyA;
        private readonly float m_FrequencyB;

        private readonly float m_GainA;
        private readonly float m_GainB;

        /// <summary>
        /// m_IsEnabled and m_IsFilterActive come from different constructor arguments, so the two
        /// can differ.
        /// </summary>
        private readonly bool m_IsEnabled;
        private readonly bool m_IsFilterActive;

        private readonly int m_Layer;
        private readonly float m_SlopeA;
        private readonly float m_SlopeB;
        private readonly uint m_Type;

        public uint FilterId
        {
            get { return m_FilterId; }
        }

        public uint Type
        {
            get { return m_Type; }
        }

        public int Layer
        {
            get { return m_Layer; }
        }

        public bool IsFilterActive
        {
            get { return m_IsFilterActive; }
        }

        public bool IsEnabled
        {
            get { return m_IsEnabled; }
        }

        public float FrequencyA
        {
            get { return m_FrequencyA; }
        }

        public float SlopeA
        {
            get { return m_SlopeA; }
        }

        public float GainA
        {
            get { return m_GainA; }
        }

        public float FrequencyB
        {
            get { return m_FrequencyB; }
        }

        public float SlopeB
        {
            get { return m_SlopeB; }
        }

        public float GainB
        {
            get { return m_GainB; }
        }

        public DSPChannelIdentifier Channel
        {
            get { return m_Channel; }
        }

        /// <summary>
        /// The argument filterNumber becomes FilterId, isActive becomes IsFilterActive and enabled
        /// becomes IsEnabled. The six floats must come in the order frequency, slope, gain for A,
        /// then for B. They share one type, so the compiler will not catch a swapped pair.
        /// </summary>
        public UpdateFilter(DSPChannelIdentifier channel, uint filterNumber, uint type, int layer, bool isActive,
            bool enabled, float frequencyA, float slopeA, float gainA, float frequencyB, float slopeB, float gainB)
        {
            m_Channel = channel;
            m_FilterId = filterNumber;
            m_Type = type;
            m_Layer = layer;

            m_IsFilterActive = isActive;
            m_IsEnabled = enabled;

            m_FrequencyA = frequencyA;
            m_SlopeA = slopeA;
            m_GainA = gainA;

            m_FrequencyB = frequencyB;
            m_SlopeB = slopeB;
            m_GainB = gainB;
        }
    }
}
