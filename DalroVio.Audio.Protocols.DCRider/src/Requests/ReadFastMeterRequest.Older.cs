/*
 * Builds the fast meter read for a speaker arm looked up by a name from GetRandomString. With
 * advanced set, it reads the four per-channel fast-reading fields as one parameter collection.
 * Otherwise it reads five values per channel (voltage and current RMS, gain reduction, matrix gain
 * reduction, power attenuation) as four collections, one per channel, twenty fields in all. The
 * inherited Helper converts the collections to messages with no context, and Default uses the
 * non-advanced layout.
 */
using DalroVio.Audio.Common.Flexa.DCRider.MemoryMap.DCRiderArea;
using DalroVio.Audio.Protocols.PBusX.Messages.Requests;
using DalroVio.Network;
using DalroVio.Network.Extensions;
using System.Collections.Generic;

namespace DalroVio.Audio.Protocols.DCRider.Requests
{
    public class ReadFastMeterRequest : PBusX.Messages.Requests.PBusXOutgoingMultiMessage
    {
        public ReadFastMeterRequest(bool advanced) : base(GetMessages(advanced))
        {
        }

        /// <summary>
        /// Unlike the slow-meter version, this is not an iterator. Conversion happens immediately
        /// when the constructor calls it, and the helper's result is returned as is.
        /// </summary>
        protected static IEnumerable<PBusXOutgoingMessage> GetMessages(bool advanced)
        {
            // One name is drawn per call and reused for every GetSpeakerArm lookup below, so all
            // fields in this request are taken from lookups with the same name.
            var armName = DalroVio.Network.Extensions.IEnumerableExtensions.GetRandomString();

            // Advanced: ToEnumerable wraps the single four-field collection into a one-element
            // sequence for ConvertToMessages. Non-advanced: four collections ordered channel 1 to
            // 4, each holding Voltage_RMS, Current_RMS, Gain_Reduction, Matrix_Gain_Reduction and
            // Power_Attenuation in that order.
            if (advanced)
                return ReadFastMeterRequest.Helper.ConvertToMessages(null, DalroVio.Network.Extensions.IEnumerableExtensions.ToEnumerable<Common.BaseRCPAdvParametersCollection>(new Common.RCPAdvReadParametersCollection(DalroVio.Audio.Common.Flexa.DCRider.MemoryMap.DCRiderMemoryMap.Map.SpeakersMeters.GetSpeakerArm(armName).Ch1_FastReading, DalroVio.Audio.Common.Flexa.DCRider.MemoryMap.DCRiderMemoryMap.Map.SpeakersMeters.GetSpeakerArm(armName).Ch2_FastReading, DalroVio.Audio.Common.Flexa.DCRider.MemoryMap.DCRiderMemoryMap.Map.SpeakersMeters.GetSpeakerArm(armName).Ch3_FastReading, DalroVio.Audio.Common.Flexa.DCRider.MemoryMap.DCRiderMemoryMap.Map.SpeakersMeters.GetSpeakerArm(armName).Ch4_FastReading)));
            else
                return ReadFastMeterRequest.Helper.ConvertToMessages(null, DalroVio.Network.Extensions.IEnumerableExtensions.ToEnumerable<Common.BaseRCPAdvParametersCollection>(new Common.RCPAdvReadParametersCollection(DalroVio.Audio.Common.Flexa.DCRider.MemoryMap.DCRiderMemoryMap.Map.SpeakersMeters.GetSpeakerArm(armName).Ch1_Voltage_RMS, DalroVio.Audio.Common.Flexa.DCRider.MemoryMap.DCRiderMemoryMap.Map.SpeakersMeters.GetSpeakerArm(armName).Ch1_Current_RMS, DalroVio.Audio.Common.Flexa.DCRider.MemoryMap.DCRiderMemoryMap.Map.SpeakersMeters.GetSpeakerArm(armName).Ch1_Gain_Reduction, DalroVio.Audio.Common.Flexa.DCRider.MemoryMap.DCRiderMemoryMap.Map.SpeakersMeters.GetSpeakerArm(armName).Ch1_Matrix_Gain_Reduction, DalroVio.Audio.Common.Flexa.DCRider.MemoryMap.DCRiderMemoryMap.Map.SpeakersMeters.GetSpeakerArm(armName).Ch1_Power_Attenuation), new Common.RCPAdvReadParametersCollection(DalroVio.Audio.Common.Flexa.DCRider.MemoryMap.DCRiderMemoryMap.Map.SpeakersMeters.GetSpeakerArm(armName).Ch2_Voltage_RMS, DalroVio.Audio.Common.Flexa.DCRider.MemoryMap.DCRiderMemoryMap.Map.SpeakersMeters.GetSpeakerArm(armName).Ch2_Current_RMS, DalroVio.Audio.Common.Flexa.DCRider.MemoryMap.DCRiderMemoryMap.Map.SpeakersMeters.GetSpeakerArm(armName).Ch2_Gain_Reduction, DalroVio.Audio.Common.Flexa.DCRider.MemoryMap.DCRiderMemoryMap.Map.SpeakersMeters.GetSpeakerArm(armName).Ch2_Matrix_Gain_Reduction, DalroVio.Audio.Common.Flexa.DCRider.MemoryMap.DCRiderMemoryMap.Map.SpeakersMeters.GetSpeakerArm(armName).Ch2_Power_Attenuation), new Common.RCPAdvReadParametersCollection(DalroVio.Audio.Common.Flexa.DCRider.MemoryMap.DCRiderMemoryMap.Map.SpeakersMeters.GetSpeakerArm(armName).Ch3_Voltage_RMS, DalroVio.Audio.Common.Flexa.DCRider.MemoryMap.DCRiderMemoryMap.Map.SpeakersMeters.GetSpeakerArm(armName).Ch3_Current_RMS, DalroVio.Audio.Common.Flexa.DCRider.MemoryMap.DCRiderMemoryMap.Map.SpeakersMeters.GetSpeakerArm(armName).Ch3_Gain_Reduction, DalroVio.Audio.Common.Flexa.DCRider.MemoryMap.DCRiderMemoryMap.Map.SpeakersMeters.GetSpeakerArm(armName).Ch3_Matrix_Gain_Reduction, DalroVio.Audio.Common.Flexa.DCRider.MemoryMap.DCRiderMemoryMap.Map.SpeakersMeters.GetSpeakerArm(armName).Ch3_Power_Attenuation), new Common.RCPAdvReadParametersCollection(DalroVio.Audio.Common.Flexa.DCRider.MemoryMap.DCRiderMemoryMap.Map.SpeakersMeters.GetSpeakerArm(armName).Ch4_Voltage_RMS, DalroVio.Audio.Common.Flexa.DCRider.MemoryMap.DCRiderMemoryMap.Map.SpeakersMeters.GetSpeakerArm(armName).Ch4_Current_RMS, DalroVio.Audio.Common.Flexa.DCRider.MemoryMap.DCRiderMemoryMap.Map.SpeakersMeters.GetSpeakerArm(armName).Ch4_Gain_Reduction, DalroVio.Audio.Common.Flexa.DCRider.MemoryMap.DCRiderMemoryMap.Map.SpeakersMeters.GetSpeakerArm(armName).Ch4_Matrix_Gain_Reduction, DalroVio.Audio.Common.Flexa.DCRider.MemoryMap.DCRiderMemoryMap.Map.SpeakersMeters.GetSpeakerArm(armName).Ch4_Power_Attenuation)));
        }

        /// <summary>
        /// Internal template built at type initialization with advanced false. The protocol handler
        /// registers it for fast meter replies, and it keeps the arm name drawn at that moment.
        /// </summary>
        internal static readonly ReadFastMeterRequest Default = new ReadFastMeterRequest(false);
    }
}
