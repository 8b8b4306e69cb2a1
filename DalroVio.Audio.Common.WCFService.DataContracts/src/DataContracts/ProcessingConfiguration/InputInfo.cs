using System.Runtime.Serialization;

namespace DalroVio.Audio.Common.WCFService.DataContracts.ProcessingConfiguration
{
    /// <summary>
    /// Identifies one input by its InputSchema id and records the device plugged into it.
    /// </summary>
    [DataContract]
    public class InputInfo
    {
        /// <summary>
        /// Label to be attached to this input.
        /// </summary>
        [DataMember]
        public string Label { get; set; }


        /// <summary>
        /// Maps to a corresponding id in the InputSchema.
        /// </summary>
        [DataMember]
        public long InputSchemaId { get; set; }


        /// <summary>
        /// Info on the device connected to this input.
        /// </summary>
        [DataMember]
        public DeviceInfo ConnectedTo { get; set; }
    }
}
