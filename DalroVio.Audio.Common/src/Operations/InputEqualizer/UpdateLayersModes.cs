/*
 * Carries one or more layer modes for a DSP channel as an operation, exposing them as a sequence
 * rather than as the stored array.
 */
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Entities;
using System;
using System.Collections.Generic;
using DalroVio.Extensions;

namespace DalroVio.Audio.Common.Operations.InputEqualizer
{
    public class UpdateLayersModes : Operation
    {
        private readonly LayerMode[] m_Modes;
        private readonly DSPChannelIdentifier m_Channel;

        public DSPChannelIdentifier Channel
        {
            get
            {
                return m_Channel;
            }
        }

        public IEnumerable<LayerMode> Modes
        {
            get
            {
                return m_Modes.AsReadOnly();
            }
        }

        public UpdateLayersModes(DSPChannelIdentifier channel, params LayerMode[] modes)
            : base()
        {
            // A null or empty list is rejected with ArgumentException, so the stored array always
            // has at least one element. The array is kept by reference, not copied.
            if(modes == null || modes.Length == 0)
            {
                throw new ArgumentException("At least a valid mode must be provided", "modes");
            }

            m_Channel = channel;
            m_Modes = modes;
        }
    }
}
