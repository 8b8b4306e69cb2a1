/*
 * Builds the '$ampmetrics' message for one device's metrics. The constructor copies the model id,
 * serial, channel count, project id and metrics from a DeviceMetricsData. The timestamp and the
 * optional location fields are filled through init accessors when the message is created.
 */
namespace CloudMonitorGateway.Model.Messages
{
    class AmpMetricsMessage : IoTMessageBase
    {
        public const string MESSAGE_TYPE = "$ampmetrics";

        public int ChannelsCount { get; }

        public string? City { get; init; }

        public string? Country { get; init; }

        public string? GatewayModelId { get; init; }

        public string? GatewaySerial { get; init; }

        public string? Loc { get; init; }

        public override string MessageType => MESSAGE_TYPE;

        public Data.DeviceMetricsData.MetricsData Metrics { get; }
        public string ModelId { get; }

        // Location and time zone data:
        // Optional

        public string? Postal { get; init; }

        public string ProjectId { get; }

        public string? Region { get; init; }

        public string Serial { get; }
        /// <summary>
        /// Not set by the constructor, so it stays 0 unless it is given in an object initializer.
        /// </summary>
        public long Timestamp { get; init; }

        public string? Timezone { get; init; }

        /// <summary>
        /// Serialized under the name '$version' and always 0.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("$version")]
        public short Version => 0;

        public AmpMetricsMessage(string messageId, Data.DeviceMetricsData deviceMetricsData) : base(messageId)
        {
            ModelId = deviceMetricsData.ModelId;
            Serial = deviceMetricsData.Serial;

            ChannelsCount = deviceMetricsData.ChannelsCount;

            ProjectId = deviceMetricsData.ProjectId;

            Metrics = deviceMetricsData.Metrics;
        }
    }
}
