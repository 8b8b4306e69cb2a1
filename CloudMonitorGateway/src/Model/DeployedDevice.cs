/*
 * Describes a deployed device by model id, serial and easy-swap id, and keeps a composite key
 * built from the model id and serial.
 */
using Newtonsoft.Json;

namespace CloudMonitorGateway.Model
{
    public class DeployedDevice
    {
        public string EasySwapId { get; }

        public string ModelId { get; }

        public string Serial { get; }

        /// <summary>
        /// Excluded from JSON because it is derived: the constructor rebuilds it from the model id
        /// and serial, so model 'M1' with serial '42' gives 'M1|42'.
        /// </summary>
        [JsonIgnore]
        public string UniqueId { get; private set; }

        public DeployedDevice(string modelId, string serial, string easySwapId)
        {
            ModelId = modelId;
            Serial = serial;
            EasySwapId = easySwapId;

            UniqueId = GetUniqueId(modelId, serial);
        }

        public static string GetUniqueId(string modelId, string serial)
        {
            return modelId + "|" + serial;
        }
    }
}
