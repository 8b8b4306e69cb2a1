using System.Runtime.Serialization;

namespace DalroVio.Audio.Common.WCFService.Common
{
    /// <summary>
    /// None is 0, which is also what an unset Code holds.
    /// </summary>
    [DataContract]
    public enum ErrorCode
    {
        [EnumMember]
        None,

        [EnumMember]
        Other,

        [EnumMember]
        SchemaVerificationFailed,

        [EnumMember]
        InvalidSampleRate,

        [EnumMember]
        InvalidTapCount,

        [EnumMember]
        MandatoryBlockMissing,

        [EnumMember]
        UnsupportedBlockPresent,

        [EnumMember]
        ProcessingGroupMissing,

        [EnumMember]
        FeatureNotImplemented,

        [EnumMember]
        VersionMismatch,

        [EnumMember]
        NotFound
    }



    /// <summary>
    /// Ordered by severity from Debug to Error. Values follow declaration order, so new levels must
    /// be appended.
    /// </summary>
    [DataContract]
    public enum ErrorLevel
    {
        [EnumMember]
        Debug,

        [EnumMember]
        Info,

        [EnumMember]
        Warning,

        [EnumMember]
        Error
    }



    /// <summary>
    /// Level and Code are set independently, so a Warning can carry any code.
    /// </summary>
    [DataContract]
    public class ReturnMessage
    {
        [DataMember]
        public ErrorLevel Level { get; set; }


        [DataMember]
        public ErrorCode Code { get; set; }


        [DataMember]
        public string Message { get; set; }
    }
}
