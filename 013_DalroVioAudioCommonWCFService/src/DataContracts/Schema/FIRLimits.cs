using System.Runtime.Serialization;

namespace DalroVio.Audio.Common.WCFService.DataContracts.Schema
{
    /// <summary>
    /// One entry per sample rate bounds the Taps length at that rate, e.g. MinTaps 32 and MaxTaps
    /// 512 allow 32 to 512 taps.
    /// </summary>
    [DataContract]
    public class FIRLimits
    {
        [DataMember]
        public int SampleRate { get; set; }

        [DataMember]
        public int MinTaps { get; set; }

        [DataMember]
        public int MaxTaps { get; set; }
    }
}
