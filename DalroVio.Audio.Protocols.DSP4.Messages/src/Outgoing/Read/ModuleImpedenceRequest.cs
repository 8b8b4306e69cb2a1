using System;
using DalroVio.Audio.Common.DSP4.MemoryMap;
using DalroVio.Audio.Common;
using DalroVio.Audio.Protocols.DSP4.Messages;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read
{    
    /// <summary>
    /// Takes the address and length from ModuleImpedenceAddresses; it mirrors the frequency
    /// request, with an unsigned sample count and a Byte channel.
    /// </summary>
    public class ModuleImpedenceRequest:BaseOutgoingMessage
    {
        #region Constructors

        /// <summary>
        /// Costruttore.
        /// </summary>
        /// <param name="tag32">tag da utilizzare</param>
        /// <param name="samples">Numero di campioni.</param>
        /// <param name="channel">Canale dello stadio amplificatore.</param>
        public ModuleImpedenceRequest(int tag32, UInt32 samples, Byte channel) :
            base(tag32, new RCPReadParametersCollection(new ModuleImpedenceAddresses(channel, samples)))
        {
        }
        #endregion
    }
}
