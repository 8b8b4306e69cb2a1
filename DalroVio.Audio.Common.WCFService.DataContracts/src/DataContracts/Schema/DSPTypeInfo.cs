using System;
using System.Runtime.Serialization;
using DalroVio.Audio.Common.WCFService.Common;

namespace DalroVio.Audio.Common.WCFService.DataContracts.Schema
{
    /// <summary>
    /// Class whcih holds information about the DSP type. This is necessary to communicate
    /// information about the exact DSP type running on the server. Client may or may not
    /// be interested to know the details (Name, Version) of the DSP it is talking to.
    /// There can be different DSP types in a networked system. Hence the definite need
    /// to know the exact DSP type.
    /// </summary>
    [DataContract]
    public class DSPTypeInfo
    {
        /// <summary>
        /// Unique string given to the DSP type
        /// </summary>
        [DataMember]
        public string UniqueTypeName
        {
            get;
            set;
        }

        /// <summary>
        /// Version number for this type
        /// </summary>
        [DataMember]
        public Common.Version VersionNo
        {
            // Qualified because, with System imported, a bare Version would be ambiguous with
            // System.Version. Together with UniqueTypeName, it names the type passed to
            // GetDeviceTypeSchema.
            get;
            set;
        }
    }
}
