using System;
using System.Linq;
using System.Runtime.Serialization;
using DalroVio.Audio.Common.WCFService.DataContracts.Schema;


namespace DalroVio.Audio.Common.WCFService.DataContracts.ProcessingConfiguration
{
    /// <summary>
    /// DSP configuration for a DSP. This configuration is received from server when object is created
    /// for the first time. This should be passed on back to server for every next updates
    /// after necessary manipulations.
    /// </summary>
    [DataContract]
    public class DSP
    {
        /// <summary>
        /// DSP configuration
        /// </summary>
        [DataMember]
        public DSPTypeInfo DSPType
        {
            get;
            set;
        }

        /// <summary>
        /// unique identifier
        /// </summary>
        [DataMember]
        public Int64 UniqueId
        {
            // 0 when unset, so a received 0 cannot be told apart from a missing id.
            get;
            set;
        }

        /// <summary>
        /// For display purposes
        /// </summary>
        [DataMember]
        public string Label
        {
            get;
            set;
        }

        /// <summary>
        /// One entry for every input channel
        /// </summary>
        [DataMember]
        public InputChannel[] Inputs
        {
            // Null and an empty array are distinct on the wire; a received DSP may carry either.
            get;
            set;
        }
    }
}
