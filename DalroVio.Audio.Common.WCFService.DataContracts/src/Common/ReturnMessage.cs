using System.Linq;
using System.Runtime.Serialization;

namespace DalroVio.Audio.Common.WCFService.Common
{
    /// <summary>
    /// Values travel by name, not number, and an unset Level defaults to Debug, the first member.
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
        Error,
        [EnumMember]
        NoError
    }

    /// <summary>
    /// A peer that meets a member it does not know fails to deserialize the reply, so a new code
    /// needs both sides updated.
    /// </summary>
    [DataContract]
    public enum ErrorCode
    {
        /// <summary>
        /// None is the default, so a Code that was never set reads as None.
        /// </summary>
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
        NotFound,
        [EnumMember]
        Success,
        [EnumMember]
        GeneralFailure,
        [EnumMember]
        InvalidArgument,
    }

    /// <summary>
    /// Generic informations that can be returned from operations.
    /// </summary>
    [DataContract]
    public class ReturnMessage
    {
        /// <summary>
        /// The important level of the message.
        /// </summary>
        [DataMember]
        public ErrorLevel Level
        {
            get;
            set;
        }

        /// <summary>
        /// Error code in case of an error message.
        /// </summary>
        [DataMember]
        public ErrorCode Code
        {
            get;
            set;
        }

        /// <summary>
        /// Message associated with this result.
        /// </summary>
        [DataMember]
        public string Message
        {
            get;
            set;
        }
    }
}
