/*
 * Defines the IoT messages. IoTMessageBase supplies the '$id' and '$type' JSON fields, and
 * IoTMessage adds the gateway's DeviceInfoData. Each concrete message fixes its type string
 * through a MESSAGE_TYPE constant that its MessageType returns. Messages that carry device lists
 * start them empty, to be filled after construction.
 */
using System.Collections.Generic;

namespace CloudMonitorGateway.Model.Messages
{
    /// <summary>
    /// Register Gateway Message
    /// </summary>
    public class RegisterGatewayMessage : IoTMessage
    {
        public const string MESSAGE_TYPE = "$registerGateway";

        public override string MessageType => MESSAGE_TYPE;

        public RegisterGatewayMessage(string messageId, Data.DeviceInfoData info) : base(messageId, info)
        {
            
        }
    }

    public class RecoveredFaultsMessage : IoTMessage
    {
        public const string MESSAGE_TYPE = "$recoveredFaults";

        public override string MessageType => MESSAGE_TYPE;

        /// <summary>
        /// The property is getter-only but the list is mutable, so callers add entries to this list
        /// itself.
        /// </summary>
        public List<Data.DeviceHistoryData> Devices { get; } = new List<Data.DeviceHistoryData>();

        public RecoveredFaultsMessage(string messageId, Data.DeviceInfoData info) : base(messageId, info)
        {

        }
    }

    /// <summary>
    /// Gateway update message
    /// </summary>
    public class GwUpdateMessage : IoTMessage
    {
        public const string MESSAGE_TYPE = "$gwupdate";

        public override string MessageType => MESSAGE_TYPE;

        public List<Data.BaseAmpUpdateData> Devices { get; } = new List<Data.BaseAmpUpdateData>();

        public GwUpdateMessage(string messageId, Data.DeviceInfoData info) : base(messageId, info)
        {

        }
    }


    public abstract class IoTMessageBase
    {
        /// <summary>
        /// Message Id GUID/UUID
        /// </summary>
        [Newtonsoft.Json.JsonProperty("$id")]
        public string? MessageId { get; }
        
        /// <summary>
        /// Message type
        /// </summary>
        [Newtonsoft.Json.JsonProperty("$type")]
        public abstract string MessageType { get; }

        /// <summary>
        /// Sets only the id; the type comes from each subclass's override of the abstract
        /// MessageType.
        /// </summary>
        protected IoTMessageBase(string messageId)
        {
            MessageId = messageId;
        }
    }

    public abstract class IoTMessage : IoTMessageBase
    {
        public Data.DeviceInfoData Info { get; }

        protected IoTMessage(string messageId, Data.DeviceInfoData info) : base(messageId)
        {
            Info = info;
        }
    }
}
