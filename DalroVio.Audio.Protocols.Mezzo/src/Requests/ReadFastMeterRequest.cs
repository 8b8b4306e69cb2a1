/*
 * Builds a meter read that fetches the three fast-meter areas plus one way setting, with retries
 * switched off.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Extensions;
using DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap;
using DalroVio.Network.Interfaces;

namespace DalroVio.Audio.Protocols.Mezzo.Requests
{
    /// <summary>
    /// Retrieves all the fast meters.
    /// </summary> 
    public class ReadFastMeterRequest : BaseOutgoingMessage, IMeterMessage
    {
        #region Constructors
        ///<param name="tag32">The unique identifier of the request.</param>
        public ReadFastMeterRequest(int tag32) : base(tag32, CreateCollections())
        {
            // Assigned after the base constructor has run, so zero replaces whatever retry count
            // the base set.
            MaxRetries = 0;
        }
        #endregion

        #region Private Static
        /// <summary>
        /// Static because the constructor initializer calls it; the last of its four collections
        /// comes from the Ways area rather than Readings.
        /// </summary>
        private static BaseRCPAdvParametersCollection[] CreateCollections()
        {
            return new BaseRCPAdvParametersCollection[]
            {
                new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.Readings.FastMeters.FastMeterSourceSelection),
                new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.Readings.FastMeters.FastMeterInputMatrix),
                new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.Readings.FastMeters.FastMeterWays),
                new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.Ways.WayCommonSettings.IsAutosetupable),
            };
        }
        #endregion
    }
}
