using System.Runtime.Serialization;

namespace DalroVio.Audio.Common.WCFService.DataContracts.ProcessingConfiguration
{
    /// <summary>
    /// DSPType ties this instance to the DSPSchema that describes it.
    /// </summary>
    [DataContract]
    public class DSP
    {
        [DataMember]
        public DataContracts.Schema.DSPTypeInfo DSPType { get; set; }


        [DataMember]
        public long UniqueId { get; set; }


        [DataMember]
        public string Label { get; set; }


        [DataMember]
        public InputChannel[] Inputs { get; set; }
    }
}
