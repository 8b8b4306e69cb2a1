using System;
using System.Runtime.Serialization;
using DalroVio.Audio.Common.WCFService.Common;
using DalroVio.Audio.Common.WCFService.DataContracts.Schema;

namespace DalroVio.Audio.Common.WCFService.DataContracts.ProcessingConfiguration
{
/// <summary>
    /// LogicalProcessingGroup holds configuration for a specific grouping of DSPs
    /// </summary>
    [DataContract]
    public class LogicalProcessingGroup
    {
        /// <summary>
        /// Name displayed to user
        /// </summary>
        [DataMember]
        public string Label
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
            // 0 when unset.
            get;
            set;
        }

        /// <summary>
        /// DSP chain
        /// </summary>
        [DataMember]
        public DSP[] DSPs
        {
            // Serialization keeps array order, so the chain order of DSPs is the element order.
            // Null and empty are distinct.
            get;
            set;
        }
    }
}
