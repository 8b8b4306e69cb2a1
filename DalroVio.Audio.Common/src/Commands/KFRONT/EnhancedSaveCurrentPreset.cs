using DalroVio.Entities;
using DalroVio.Network;
using System.Linq;

namespace DalroVio.Audio.Common.Commands.KFRONT
{
    /// <summary>
    /// Command to save the current settings coherently
    /// </summary>
    public class EnhancedSaveCurrentPreset : AggregatedCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EnhancedSaveCurrentPreset" /> class.
        /// </summary>
        /// <param name="storage">The storage area where to read the preset.</param>
        /// <param name="id">The id of the preset</param>
        /// <param name="name">The name.</param>
        /// <param name="outputAttenuationCh1">The output attenuation ch1.</param>
        /// <param name="muteCh1">if set to <c>true</c> [mute ch1].</param>
        /// <param name="outputAttenuationCh2">The output attenuation ch2.</param>
        /// <param name="muteCh2">if set to <c>true</c> [mute ch2].</param>
        public EnhancedSaveCurrentPreset(MemoryTypeEnum storage,
                                         byte id,
                                         string name,
                                         short outputAttenuationCh1,
                                         bool muteCh1,
                                         short outputAttenuationCh2,
                                         bool muteCh2) : base(new SetBaseValues(outputAttenuationCh1, muteCh1, outputAttenuationCh2, muteCh2), new SaveCurrentPreset(storage, id, name))
        {
            // Busy state is set for the whole aggregate. The base values are passed first and the
            // save second, so the save happens after the attenuation and mute values are set.
            m_SetBusyState = true;
        }

        /// <summary>
        /// Gets the storage memory area.
        /// </summary>
        /// <value>
        /// The storage.
        /// </value>
        public MemoryTypeEnum Storage => ((SaveCurrentPreset)Commands.ElementAt(1)).Storage;

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name => ((SaveCurrentPreset)Commands.ElementAt(1)).Name;

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public byte Id => ((SaveCurrentPreset)Commands.ElementAt(1)).Id;
    }
}
