/*
 * Converts between a flat string dictionary and a status tree for a Flexa speaker's manufacturer
 * equalizer layer, delegating the mapping itself to FlexaSpeakerV2DictionaryConversionHelper. A
 * template tree is built once per model type and cached in a static dictionary; each conversion
 * starts from a shallow clone of that template and then drops filter entries the input does not
 * mention.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Models.Flexa.Blocks.ManufacturerEq;
using DalroVio.Audio.Entities.Extensions;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Flexa.Base
{
    public static class FlexaMeqDictionaryConversionHelper
    {
        /// <summary>
        /// Cache keyed by the model's runtime type, filled lazily in DictionaryToStatus and never
        /// cleared.
        /// </summary>
        private static readonly Dictionary<Type, AudioSystemStatusEntity> m_layersStatusDictionary;

        static FlexaMeqDictionaryConversionHelper()
        {
            m_layersStatusDictionary = new Dictionary<Type, AudioSystemStatusEntity>();
        }

        public static AudioSystemStatusEntity DictionaryToStatus(Dictionary<string, string> dictionary, Flexa device)
        {
            Type deviceType = device.Model.GetType();

            // On the first call for a model type, a throwaway device of that model supplies the
            // template; it needs at least one speaker, and it is disposed once the tree is cached.
            if (!m_layersStatusDictionary.ContainsKey(deviceType))
            {
                Flexa flexaNewDevice = (Flexa)device.Model.CreateEntity(Guid.NewGuid());
                ManufacturerLayer manufLayer = flexaNewDevice.Speakers[0].ManufacturerEqualizer.CategoryA;

                // GetDefaultSubItem is called for each index, with its result discarded, before
                // the status tree is read.
                for (int i = 0; i < manufLayer.MaxFiltersNumber; i++)
                {
                    manufLayer.GetDefaultSubItem("filters." + i
                        );
                }

                var layerStatus = manufLayer.GetStatusTree();

                // These four keys are removed from the cached template, so no converted tree
                // starts with them.
                layerStatus.Status.Registry.Remove("curvesfiles");
                layerStatus.Status.Registry.Remove("activecurve");
                layerStatus.Status.Registry.Remove("defaultcurve");
                layerStatus.Status.Registry.Remove("flatcurveavailable");

                m_layersStatusDictionary.Add(deviceType, layerStatus);
                flexaNewDevice.Dispose();
            }

            AudioSystemStatusEntity layersStatus = m_layersStatusDictionary[deviceType].ShallowClone();
            FlexaSpeakerV2DictionaryConversionHelper converter = new FlexaSpeakerV2DictionaryConversionHelper();

            AudioSystemStatusEntity statusTree = converter.DictionaryToSpeaker(dictionary, layersStatus);

            // A filters key survives only if some dictionary key contains it as a substring; with
            // an input key filters.10.gain, both filters.10 and filters.1 would be kept.
            var keysToRemove = statusTree.Status.Registry.Keys.Where(x => x.StartsWith("filters")).ToList();
            foreach (string key in keysToRemove)
            {
                if (!dictionary.Any(x => x.Key.Contains(key)))
                {
                    statusTree.Status.Registry.Remove(key);
                }
            }

            return statusTree;
        }

        public static Dictionary<string, string> StatusToDictionary(AudioSystemStatusEntity status)
        {
            FlexaSpeakerV2DictionaryConversionHelper converter = new FlexaSpeakerV2DictionaryConversionHelper();

            return converter.SpeakerToDictionary(status);
        }
    }
}
