/*
 * Operation that carries output attenuation and mute values for exactly two channels. These are
 * stored as fixed two-element arrays and exposed as read-only sequences.
 */
using DalroVio.Entities;
using DalroVio.Extensions;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Operations.KFRONT
{
    public class UpdateBaseValues : Operation
    {
        private readonly bool[] m_Mute;
        private readonly short[] m_OutputAttenuation;

        public IEnumerable<short> OutputAttenuation { get { return m_OutputAttenuation.AsReadOnly(); } }
        public IEnumerable<bool> Mute { get { return m_Mute.AsReadOnly(); } }

        public UpdateBaseValues(short outputAttenuationCh1, bool muteCh1, short outputAttenuationCh2, bool muteCh2)
        {
            // Index 0 holds channel 1 and index 1 holds channel 2, for both arrays.
            m_OutputAttenuation = new short[] { outputAttenuationCh1, outputAttenuationCh2 };
            m_Mute = new bool[] { muteCh1, muteCh2 };
        }
    }
}
