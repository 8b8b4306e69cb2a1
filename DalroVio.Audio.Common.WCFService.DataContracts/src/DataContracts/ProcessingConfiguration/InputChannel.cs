using System;
using System.Linq;
using System.Runtime.Serialization;
using DalroVio.Audio.Common.WCFService.DataContracts.Schema;

namespace DalroVio.Audio.Common.WCFService.DataContracts.ProcessingConfiguration
{
    [DataContract]
    public class InputChannel
    {
        /// <summary>
        /// All settings read from sshot
        /// </summary>
        [DataMember]
        public Channel InputCh
        {
            get;
            set;
        }

        /// <summary>
        /// Can be 1 or more.
        /// Connected to this Input Channel
        /// </summary>
        [DataMember]
        public OutputChannel[] OutputChannels
        {
            get;
            set;
        }


        [DataMember]
        public InputInfo Info
        {
            get;
            set;
        }
    }
}
