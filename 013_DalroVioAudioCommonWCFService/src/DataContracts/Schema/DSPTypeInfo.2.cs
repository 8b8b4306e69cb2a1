using System.Runtime.Serialization;

namespace DalroVio.Audio.Common.WCFService.DataContracts.Schema
{
    /// <summary>
    /// Names a DSP type and its version; a DSP and its DSPSchema both carry this, which ties an
    /// instance to its capabilities.
    /// </summary>
    [DataContract]
    public class DSPTypeInfo
    {
        [DataMember]
        public string UniqueTypeName { get; set; }


        [DataMember]
        public Common.Version VersionNo { get; set; }
    }
}
