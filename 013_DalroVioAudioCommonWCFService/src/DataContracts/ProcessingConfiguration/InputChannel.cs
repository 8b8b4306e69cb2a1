using System;
using System.Linq;
using System.Runtime.Serialization;
using DalroVio.Audio.Common.WCFService.DataContracts.Schema;

namespace DalroVio.Audio.Common.WCFService.DataContracts.ProcessingConfiguration
{
    /// <summary>
    /// No property here carries [DataMember], so under [DataContract] an InputInfo crosses the wire
    /// without any of its values.
    /// </summary>
    [DataContract]
    public class InputInfo
    {
        public string Label
        {
            get;
            set;
        }

        public Int64 InputSchemaId
        {
            get;
            set;
        }

        public DeviceInfo ConnectedTo
        {
            get;
            set;
        }
    }

    [DataContract]
    public class OutputChannel
    {
        [DataMember]
        public Channel Channel
        {
            get;
            set;
        }

        [DataMember]
        public OutputInfo Info
        {
            get;
            set;
        }
    }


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


        /// <summary>
        /// Label, InputSchemaId and ConnectedTo therefore arrive at their defaults: null, 0 and
        /// null.
        /// </summary>
        [DataMember]
        public InputInfo Info
        {
            get;
            set;
        }
    }
}
