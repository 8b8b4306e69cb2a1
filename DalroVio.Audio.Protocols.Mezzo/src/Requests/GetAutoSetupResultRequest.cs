/*
 * Builds a single tagged read message for one way's auto-setup outcome. It pairs the settings
 * result from that way's results area with the sensitivity value from its parameters area.
 * Channels 0 to 3 select ways 1 to 4; any other channel produces a message with no read
 * collections.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap;

namespace DalroVio.Audio.Protocols.Mezzo.Requests
{
    /// <summary>
    /// Inherits from <see cref="BaseOutgoingMessage"/>.
    /// </summary>
    public class GetAutoSetupResultRequest : BaseOutgoingMessage
    {
        /// <summary>
        /// The tag is forwarded to the base unchanged, and the collections are built before the
        /// base constructor runs.
        /// </summary>
        public GetAutoSetupResultRequest(int? tag, int channel)
            : base(tag, createCollections(channel))
        {
        }

        /// <summary>
        /// Returns the settings-result read first and the sensitivity read second in every valid
        /// case. The sensitivity read comes from the parameters area rather than the results area.
        /// </summary>
        private static BaseRCPAdvParametersCollection[] createCollections(int channel)
        {
            switch (channel)
            {
                case 0:
                    return new BaseRCPAdvParametersCollection[]
                        {
                            new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.AutoSetup.AutoSetupResultsWay1.AutoSetupSettingsResult),
                            new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.AutoSetup.AutoSetupParametersWay1.Sensitivity)
                        };
                case 1:
                    return new BaseRCPAdvParametersCollection[]
                        {
                            new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.AutoSetup.AutoSetupResultsWay2.AutoSetupSettingsResult),
                            new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.AutoSetup.AutoSetupParametersWay2.Sensitivity)
                        };
                case 2:
                    return new BaseRCPAdvParametersCollection[]
                        {
                            new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.AutoSetup.AutoSetupResultsWay3.AutoSetupSettingsResult),
                            new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.AutoSetup.AutoSetupParametersWay3.Sensitivity)
                        };
                case 3:
                    return new BaseRCPAdvParametersCollection[]
                        {
                            new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.AutoSetup.AutoSetupResultsWay4.AutoSetupSettingsResult),
                            new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.AutoSetup.AutoSetupParametersWay4.Sensitivity)
                        };
                // An empty array, not null, so the base still receives a valid collection list
                // with nothing to read.
                default:
                    return new BaseRCPAdvParametersCollection[0];
            }

        }

    }
}
