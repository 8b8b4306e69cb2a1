/*
 * Builds the slow-meter read: one message covering ten SlowMeters areas, from amplifier channels
 * through mute codes, with retries switched off, in the same way as the fast-meter request.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Extensions;
using DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap;
using DalroVio.Network.Interfaces;

namespace DalroVio.Audio.Protocols.Mezzo.Requests
{
    /// <summary>
    /// Retrieves all the slow meters.
    /// </summary>
    public class ReadSlowMeterRequest : BaseOutgoingMessage, IMeterMessage
    {
        #region Constructors
        /// <param name="tag32">The unique identifier of the request.</param>
        public ReadSlowMeterRequest(int tag32) : base(tag32, CreateCollections())
        {
            // Assigned after the base constructor has stored its values, so zero overrides any
            // retry count set there.
            MaxRetries = 0;
        }
        #endregion

        #region Private Static
        /// <summary>
        /// Static because the constructor initializer calls it before the instance exists; each
        /// call builds a new array, so no two requests share one.
        /// </summary>
        private static BaseRCPAdvParametersCollection[] CreateCollections()
        {
            // All ten collections come from Readings.SlowMeters and are listed in this order.
            return new BaseRCPAdvParametersCollection[]
            {
                new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.Readings.SlowMeters.SlowMeterAmpliChannels),
                new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.Readings.SlowMeters.SlowMeterExternal),
                new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.Readings.SlowMeters.SlowMeterWays),
                new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.Readings.SlowMeters.SlowMeterPreWays),
                new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.Readings.SlowMeters.SlowMeterStandbyState),
                new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.Readings.SlowMeters.SlowMeterAlarmStatus),
                new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.Readings.SlowMeters.SlowMeterAli),
                new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.Readings.SlowMeters.SlowMeterChannelAlarmStatuses),
                new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.Readings.SlowMeters.SlowMeterSourceSelection),
                new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.Readings.SlowMeters.SlowMeterMuteCodes)
            };
        }
        #endregion
    }
}
