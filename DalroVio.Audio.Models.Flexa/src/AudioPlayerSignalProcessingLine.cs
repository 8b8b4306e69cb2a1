using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Entities;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.Flexa
{
    /// <summary>
    /// The input line of one channel of the device's audio player: a source of the input matrix
    /// whose levels the meters report (pre-matrix readings), with no output of its own.
    /// </summary>
    public class AudioPlayerSignalProcessingLine : SignalProcessingLine
    {
        public AudioPlayerSignalProcessingLine(string blockId, IComponentContainer parent, int numInput = 1, int numOutput = 1)
            : this(blockId, null, parent, numInput, numOutput)
        {
        }

        public AudioPlayerSignalProcessingLine(string blockId, IEnumerable<IComponent> components, IComponentContainer parent, int numInput = 1, int numOutput = 1)
            : base(blockId, components, parent, numInput, numOutput)
        {
        }
    }
}
