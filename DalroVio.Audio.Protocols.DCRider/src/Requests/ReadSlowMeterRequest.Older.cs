/*
 * Builds the slow meter read for a speaker arm looked up by a name from GetRandomString, always as
 * a single message. Advanced reads the four per-channel slow-reading fields. Otherwise it reads
 * voltage and current RMS for channels 1 to 4, eight fields in one collection. Default is the
 * non-advanced form.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa.DCRider.MemoryMap;
using DalroVio.Audio.Common.Flexa.DCRider.MemoryMap.DCRiderArea;
using DalroVio.Audio.Protocols.PBusX.Messages.Requests;
using DalroVio.Network;
using DalroVio.Network.Extensions;
using System.Collections.Generic;

namespace DalroVio.Audio.Protocols.DCRider.Requests
{
    public class ReadSlowMeterRequest : PBusX.Messages.Requests.PBusXOutgoingMultiMessage
    {
        public ReadSlowMeterRequest(bool advanced) : base(GetMessages(advanced))
        {

        }

        /// <summary>
        /// An iterator: the body, including the arm-name draw, runs only when the sequence is
        /// enumerated. Each enumeration yields exactly one message, made by Helper.ConvertToMessage
        /// with no context, and draws a fresh name.
        /// </summary>
        protected static IEnumerable<PBusXOutgoingMessage> GetMessages(bool advanced)
        {
            var armName = IEnumerableExtensions.GetRandomString();

            if (advanced)
            {
                yield return Helper.ConvertToMessage(null, new RCPAdvReadParametersCollection(DCRiderMemoryMap.Map.SpeakersMeters.GetSpeakerArm(armName).Ch1_SlowReading,
                                                                            DCRiderMemoryMap.Map.SpeakersMeters.GetSpeakerArm(armName).Ch2_SlowReading,
                                                                            DCRiderMemoryMap.Map.SpeakersMeters.GetSpeakerArm(armName).Ch3_SlowReading,
                                                                            DCRiderMemoryMap.Map.SpeakersMeters.GetSpeakerArm(armName).Ch4_SlowReading));
            }
            else
            {
                // Fields alternate voltage then current for each channel, channel 1 first and
                // channel 4 last.
                yield return Helper.ConvertToMessage(null, new RCPAdvReadParametersCollection(DCRiderMemoryMap.Map.SpeakersMeters.GetSpeakerArm(armName).Ch1_Voltage_RMS,
                                                                                  DCRiderMemoryMap.Map.SpeakersMeters.GetSpeakerArm(armName).Ch1_Current_RMS,
                                                                                  DCRiderMemoryMap.Map.SpeakersMeters.GetSpeakerArm(armName).Ch2_Voltage_RMS,
                                                                                  DCRiderMemoryMap.Map.SpeakersMeters.GetSpeakerArm(armName).Ch2_Current_RMS,
                                                                                  DCRiderMemoryMap.Map.SpeakersMeters.GetSpeakerArm(armName).Ch3_Voltage_RMS,
                                                                                  DCRiderMemoryMap.Map.SpeakersMeters.GetSpeakerArm(armName).Ch3_Current_RMS,
                                                                                  DCRiderMemoryMap.Map.SpeakersMeters.GetSpeakerArm(armName).Ch4_Voltage_RMS,
                                                                                  DCRiderMemoryMap.Map.SpeakersMeters.GetSpeakerArm(armName).Ch4_Current_RMS));
            }
        }
        /// <summary>
        /// Public, unlike the fast-meter Default. It is built at type initialization with advanced
        /// false and registered by the protocol handler for slow meter replies.
        /// </summary>
        public static readonly ReadSlowMeterRequest Default = new ReadSlowMeterRequest(false);
    }
}
