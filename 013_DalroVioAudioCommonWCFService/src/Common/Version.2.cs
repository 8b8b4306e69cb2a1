using System.Runtime.Serialization;

namespace DalroVio.Audio.Common.WCFService.Common
{
    /// <summary>
    /// All four parts are 0 when unset.
    /// </summary>
    [DataContract]
    public class Version
    {
        [DataMember]
        public int Major { get; set; }


        [DataMember]
        public int Minor { get; set; }


        [DataMember]
        public int Revision { get; set; }


        [DataMember]
        public int Build { get; set; }
    }

}
