/*
 * Bundles a configuration with its scenes and active scene, and derives a per-device subset of
 * them. ToSplittedConfiguration first narrows the configuration to one device. It then prunes a
 * clone of every scene, and of the active scene, so that each refers only to the speakers,
 * sources, zones and sub-zones left in that narrowed configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Interfaces;
using Newtonsoft.Json;
using DalroVio.Network;
using DalroVio.Utils;

namespace DalroVio.Audio.Common.InstallSys.Statuses
{
    public class TotalConfigurationStatus : ICloneable<TotalConfigurationStatus>
    {
        public ConfigurationStatus? Config { get; set; }
        public List<SceneStatus> Scenes { get; set; } = null!;
        public SceneStatus? ActiveScene { get; set; }

        public bool NeedsServerfullDeploy()
        {
            // Reports false when Config is unset instead of throwing.
            return Config?.NeedsServerfullDeploy() ?? false;
        }

        public TotalConfigurationStatus? ToSplittedConfiguration(uint deviceId)
        {
            // Config must be set here; a null result for this device ends the split and is
            // returned to the caller.
            var config = Config!.ToSplittedConfiguration(deviceId);

            if (config == null)
                return null;

            // Sources are removed before the zones are scanned, so the active-source checks test
            // the trimmed list. Example: config sources {1,2} and scene sources {1,3}; a zone with
            // ActiveSource 3 and priorities [3,1] ends with ActiveSource 0 and priorities [0,1].
            void PurgeSceneStatus(SceneStatus sceneStatus)
            {
                sceneStatus.Speakers.RemoveAll(x => config.Speakers.All(sp => sp.Id != x.SpeakerId));
                sceneStatus.Sources.RemoveAll(x => config.Sources.All(sp => sp.Id != x.SourceId));
                sceneStatus.Zones.RemoveAll(x => config.Zones.All(sp => sp.Id != x.ZoneId));
                
                foreach (var zone in sceneStatus.Zones)
                {
                    if (sceneStatus.Sources.All(x => x.SourceId != zone.ActiveSource))
                        zone.ActiveSource = 0;
                    
                    // Entries are set to 0 rather than removed, which keeps the priority list's
                    // length and positions.
                    for (var i = 0; i < zone.ActiveSourceByPriority.Count; i++)
                    {
                        var source = zone.ActiveSourceByPriority[i];

                        if (sceneStatus.Sources.All(x => x.SourceId != source))
                            zone.ActiveSourceByPriority[i] = 0;
                    }
                }
                    
                sceneStatus.SubZones.RemoveAll(x => config.SubZones.All(sp => sp.Id != x.SubZoneId));
            }

            var newScenes = new List<SceneStatus>();
            
            foreach (var sceneStatus in Scenes)
            {
                var emptyScene = sceneStatus.Clone();
                PurgeSceneStatus(emptyScene);
                newScenes.Add(emptyScene);
            }
                
            // ActiveScene must be set; it is purged the same way as each scene in the list.
            var activeScene = ActiveScene!.Clone();
            PurgeSceneStatus(activeScene);

            return new TotalConfigurationStatus
            {
                Config = config,
                ActiveScene = activeScene,
                Scenes = newScenes
            };
        }

        public TotalConfigurationStatus Clone()
        {
            // Config and ActiveScene must be set and Scenes must be non-null; each scene is cloned
            // one by one.
            return new TotalConfigurationStatus
            {
                Config = Config!.Clone(),
                ActiveScene = ActiveScene!.Clone(),
                Scenes = Scenes.Select(x => x.Clone()).ToList(),
            };
        }
        
        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
