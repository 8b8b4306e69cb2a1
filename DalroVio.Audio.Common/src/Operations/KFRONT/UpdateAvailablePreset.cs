/*
 * Operation that carries preset ids. The list passed in is kept and returned as the same mutable
 * reference.
 */
using DalroVio.Entities;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Operations.KFRONT
{
    public class UpdateAvailablePreset : Operation
    {
        private readonly List<byte> m_PresetIds;
        public List<byte> PresetIds { get { return m_PresetIds; } }

        public UpdateAvailablePreset(List<byte> presetIds)
        {
            m_PresetIds = presetIds;
        }
    }
}
