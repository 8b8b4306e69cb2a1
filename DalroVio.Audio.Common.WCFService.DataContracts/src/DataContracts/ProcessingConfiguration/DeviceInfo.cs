using System;
using System.Runtime.Serialization;


namespace DalroVio.Audio.Common.WCFService.DataContracts.ProcessingConfiguration
{
    /// <summary>
    /// An unset Type defaults to Other, the first member. Renaming any member breaks peers, since
    /// values travel by name.
    /// </summary>
    [DataContract]
    public enum DeviceType
    {
        [EnumMember]
        Other,
        [EnumMember]
        Speaker,
        [EnumMember]
        LineArray,
        [EnumMember]
        Cluster,
        [EnumMember]
        Cabinet,
        [EnumMember]
        Input,
        [EnumMember]
        Output,
        [EnumMember]
        DSP,
        [EnumMember]
        MixingConsole,
        [EnumMember]
        Computer,
		[EnumMember]
		AudioAmplifier,
    }

    [DataContract]
    public class DeviceInfo
    {
        /// <summary>
        /// Label of this device
        /// </summary>
        [DataMember]
        public string Label
        {
            get;
            set;
        }

        /// <summary>
        /// Description of this device
        /// </summary>
        [DataMember]
        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// unique identifier for this device
        /// </summary>
        [DataMember]
        public Int64 Id
        {
            // A Int64 that is 0 when never assigned.
            get;
            set;
        }

        /// <summary>
        /// Type of the device.
        /// </summary>
        [DataMember]
        public DeviceType Type
        {
            get;
            set;
        }

        /// <summary>
        /// Info on the next device in the chain
        /// </summary>
        [DataMember]
        public DeviceInfo SubDevice
        {
            // The chain ends where SubDevice is null. A cycle back to an earlier device makes
            // serialization fail, because this contract does not keep object references.
            get;
            set;
        }
    }
}
