/*
 * Builds a single meter-marked read message that fetches the applied auto-setup gain and the
 * sensitivity of one way. Channels 0 to 3 map to ways 1 to 4; any other value yields a message
 * with no reads.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap;
using DalroVio.Network.Interfaces;

namespace DalroVio.Audio.Protocols.Mezzo.Requests
{
    /// <summary>
    /// Inherits from <see cref="BaseOutgoingMessage"/> and implements IMeterMessage.
    /// </summary>
    public class ReadAutosetupGainSensRequest : BaseOutgoingMessage, IMeterMessage
    {
        /// <summary>
        /// The index argument is used as the channel number when choosing which way to read.
        /// </summary>
        public ReadAutosetupGainSensRequest(int? tag, int index)
            : base(tag, createCollections(index))
        {
        }

        private static BaseRCPAdvParametersCollection[] createCollections(int channel)
        {
            // The gain group is fetched once here; each case then picks its per-way member from
            // it.
            var gain = MezzoMemoryMap.Map.Ways.AutoSetupApply.Gain;
            MemoryAreaDetailed area1, area2;
            switch (channel)
            {
                case 0:
                    area1 = gain.AutoSetupGainWay1;
                    area2 = MezzoMemoryMap.Map.AutoSetup.AutoSetupParametersWay1.Sensitivity;
                    break;
                case 1:
                    area1 = gain.AutoSetupGainWay2;
                    area2 = MezzoMemoryMap.Map.AutoSetup.AutoSetupParametersWay2.Sensitivity;
                    break;
                case 2:
                    area1 = gain.AutoSetupGainWay3;
                    area2 = MezzoMemoryMap.Map.AutoSetup.AutoSetupParametersWay3.Sensitivity;
                    break;
                case 3:
                    area1 = gain.AutoSetupGainWay4;
                    area2 = MezzoMemoryMap.Map.AutoSetup.AutoSetupParametersWay4.Sensitivity;
                    break;
                // Returning here avoids reading area1 and area2, which are left unassigned on this
                // path.
                default:
                    return new BaseRCPAdvParametersCollection[0];
            }

            // The order is fixed: gain first, then sensitivity.
            return new BaseRCPAdvParametersCollection[]
            {
                new RCPAdvReadParametersCollection(area1),//Gain
                new RCPAdvReadParametersCollection(area2),//Sensitivity                    
            };
        }

    }
}
