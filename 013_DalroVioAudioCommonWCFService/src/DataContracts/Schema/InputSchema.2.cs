using System.Runtime.Serialization;

namespace DalroVio.Audio.Common.WCFService.DataContracts.Schema
{
    /// <summary>
    /// Id is the value that InputInfo.InputSchemaId refers to.
    /// </summary>
    [DataContract]
    public class InputSchema
    {
        [DataMember]
        public string Name { get; set; }


        [DataMember]
        public long Id { get; set; }
    }
}
