using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Models.Flexa
{
    /// <summary>
    /// The processing line of one channel of a digital signal source (AES3, Dante...): the
    /// channel's signal with the pilot-tone detection the device reports for it.
    /// </summary>
    public class SourceSignalProcessingLine : SignalProcessingLine
    {
        public SourceSignalProcessingLine(string blockId, IComponentContainer parent, int numInput = 1, int numOutput = 1)
            : this(blockId, null, parent, numInput, numOutput)
        {
        }

        public SourceSignalProcessingLine(string blockId, IEnumerable<IComponent> components, IComponentContainer parent, int numInput = 1, int numOutput = 1)
            : base(blockId, components, parent, numInput, numOutput)
        {
            PilotToneDetectActual = new RemoteComponent<bool>(this, new StateDetails<bool>(false), nameof(PilotToneDetectActual));
            AddComponent(PilotToneDetectActual);
        }

        /// <summary>
        /// True while the device detects the pilot tone on this channel.
        /// </summary>
        public RemoteComponent<bool> PilotToneDetectActual { get; }
    }
}
