/*
 * Represents version "1.0" of an IPAL model whose alternative default presets are loaded once, on
 * first access, through PamHelper using the model's UniqueId. The constructor triggers that load
 * and uses the first loaded preset as DefaultPreset. State lookups check a shared static register
 * before the base model.
 */
using DalroVio.Audio.Windows.Helpers;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Models.Ipal.Interfaces;
using DalroVio.Entities.Components;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Models.Ipal.IPAL
{
    public class IPAL10Model : BaseIPALModel, IHaveVirtualSpeaker, IHaveEnergySave, ICanHaveAlternativeDefaultPresets
    {

        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();
        private Dictionary<string, AudioSystemStatusEntity> m_alternativeDefaultPresets;
        private readonly object m_alternativeDefaultPresetsLock;
        private bool m_alternativeDefaultPresetsRead;

        public IPAL10Model() : base("1.0"){
            // The lock must be created before the property read below, because that read locks on
            // it.
            m_alternativeDefaultPresetsLock = new object();

            DefaultPreset = AlternativeDefaultPresets.Values.FirstOrDefault();
        }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details){
            // A register entry wins, and only a miss falls through to the base lookup.
            return m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }

        public Dictionary<string, AudioSystemStatusEntity> AlternativeDefaultPresets{
            get{
                if (m_alternativeDefaultPresetsRead){
                    return m_alternativeDefaultPresets;
                }

                lock (m_alternativeDefaultPresetsLock){
                    // Rechecked under the lock so concurrent first readers trigger only one load.
                    if (m_alternativeDefaultPresetsRead){
                        return m_alternativeDefaultPresets;
                    }

                    m_alternativeDefaultPresets = PamHelper.LoadAlternativeDefaultPamPresets(UniqueId);
                    // Because the flag is set after the load, an exception from the loader leaves
                    // it false and the next access retries.
                    m_alternativeDefaultPresetsRead = true;
                }

                return m_alternativeDefaultPresets;
            }
        }
    }
}
