using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common.Flexa.Entities.Enums;

namespace DalroVio.Audio.Common.Flexa.Configs
{
    /// <summary>
    /// How a device is played through a hub: the output path it plays on, for each output path
    /// the network-audio channel that feeds each output channel, and each path's channel mapper.
    /// </summary>
    public class HubChannelMapping
    {
        private readonly Dictionary<AudioOutputPathId, Dictionary<int, int>> m_outputToDante;
        private readonly Dictionary<AudioOutputPathId, HubChannelMapper> m_mappers;

        public AudioOutputPathId OutputPath { get; }

        public HubChannelMapping(AudioOutputPathId outputPath,
                                 Dictionary<AudioOutputPathId, Dictionary<int, int>> outputToDante,
                                 Dictionary<AudioOutputPathId, HubChannelMapper> mappers)
        {
            OutputPath = outputPath;
            m_outputToDante = outputToDante;
            m_mappers = mappers;
        }

        /// <summary>
        /// Output channel to network-audio channel of the path; empty for a path with no mapping.
        /// </summary>
        public Dictionary<int, int> GetOutputToDanteMapping(AudioOutputPathId path)
        {
            return m_outputToDante.TryGetValue(path, out var mapping)
                ? new Dictionary<int, int>(mapping)
                : new Dictionary<int, int>();
        }

        /// <summary>
        /// For the given output channels, in ascending order and no more than the hub allows, the
        /// device channel (network-audio channel, as the device numbers it) that feeds each on
        /// the device's output path.
        /// </summary>
        public Dictionary<uint, uint> GetDanteToOutputMapping(List<int> outputChannels, HubLimitation limitation)
        {
            var result = new Dictionary<uint, uint>();
            if (!m_outputToDante.TryGetValue(OutputPath, out var mapping))
                return result;

            foreach (var channel in outputChannels.OrderBy(x => x).Take(limitation.MaxChannels))
            {
                if (mapping.TryGetValue(channel, out var danteChannel))
                    result.Add((uint)channel, (uint)danteChannel);
            }
            return result;
        }

        public HubChannelMapper GetOutputMapper(AudioOutputPathId path)
        {
            return m_mappers[path];
        }
    }
}
