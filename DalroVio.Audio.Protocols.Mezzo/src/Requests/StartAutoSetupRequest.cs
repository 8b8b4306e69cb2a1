/*
 * Builds one outgoing message that configures auto setup on one of four channels, numbered 0 to 3,
 * and then starts it. The speaker voltage, sensitivity and flag parameters are written into that
 * channel's own parameter area. The channel number is then written to the start area, which all
 * channels share. A channel outside 0 to 3 produces a message with no collections.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Enums;
using DalroVio.Audio.Common.Extensions;
using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Audio.Common.Flexa.Mezzo;
using DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap;

namespace DalroVio.Audio.Protocols.Mezzo.Requests
{
    /// <summary>
    /// This request writes the auto setup parameters of a channel and starts the auto setup on it.
    /// </summary>
    public class StartAutoSetupRequest : BaseOutgoingMessage
    {
        public StartAutoSetupRequest(int? tag, int channel, AutoSetupMode voltage, double sensitivity, AutoSetupParameterFlag flags) : base(tag, createCollections(channel, voltage, sensitivity, flags))
        {
        }

        
        /// <summary>
        /// Channel indices start at zero while the areas are named from 1, so channel 2 selects
        /// AutoSetupParametersWay3.
        /// </summary>
        private static BaseRCPAdvParametersCollection[] createCollections(int channel, AutoSetupMode voltage, double sensitivity, AutoSetupParameterFlag flags)
        {
            MezzoArea.AutoSetupArea.AutoSetupParametersWay_Area area;
            switch (channel)
            {
                case 0:
                    area = MezzoMemoryMap.Map.AutoSetup.AutoSetupParametersWay1;
                    break;
                case 1:
                    area = MezzoMemoryMap.Map.AutoSetup.AutoSetupParametersWay2;
                    break;
                case 2:
                    area = MezzoMemoryMap.Map.AutoSetup.AutoSetupParametersWay3;
                    break;
                case 3:
                    area = MezzoMemoryMap.Map.AutoSetup.AutoSetupParametersWay4;
                    break;
                // A negative or higher channel returns an empty array instead of throwing, so the
                // request is still created but writes nothing.
                default:
                    return [];
            }

            // The start area is common to all channels and takes the channel index as its value,
            // so channel 1 writes 1 there.
            var flagArea = MezzoMemoryMap.Map.AutoSetup.AutoSetupStart.AutoSetupStartOnChannel;
            var voltageArea = area.SpeakerVoltageWay;
            var sensitivityArea = area.Sensitivity;
            var flagParameter = area.AutoSetupFlagParameterWay;

            return
            [
                new RCPAdvWriteParametersCollection(voltageArea, voltageArea.GetBytes(voltage)),
                new RCPAdvWriteParametersCollection(sensitivityArea, sensitivityArea.GetBytes(sensitivity)),
                new RCPAdvWriteParametersCollection(flagParameter, flagParameter.GetBytes(flags)),

                // This parameter needs to be the last one and always needs to be sent!
                new RCPAdvWriteParametersCollection(flagArea, flagArea.GetBytes(channel)),
            ];
        }
    }
}
