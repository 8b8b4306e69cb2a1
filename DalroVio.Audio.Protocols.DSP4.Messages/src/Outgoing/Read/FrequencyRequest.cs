using System;
using DalroVio.Audio.Common.DSP4.MemoryMap;
using DalroVio.Audio.Common;
using DalroVio.Audio.Protocols.DSP4.Messages;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read
{    
    /// <summary>
    /// Takes the address and length from FrequencyAddresses rather than computing them here; the
    /// channel is a Byte and the sample count is unsigned.
    /// </summary>
    public class FrequencyRequest:BaseOutgoingMessage
    {
        #region Constructors

        /// <summary>
        /// Costruttore.
        /// </summary>
        /// <param name="tag32">tag da utilizzare</param>
        /// <param name="samples">Numero di campioni.</param>
        /// <param name="channel">Canale dello stadio amplificatore.</param>
        public FrequencyRequest(int tag32, UInt32 samples, Byte channel) :
            base(tag32, new RCPReadParametersCollection(new FrequencyAddresses(channel, samples)))
        {
        }
        #endregion
    }
}
