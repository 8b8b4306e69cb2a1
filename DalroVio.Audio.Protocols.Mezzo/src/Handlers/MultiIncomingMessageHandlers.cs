/*
 * Turns sets of device replies into operation objects, with each handler first checking every
 * reply against its request and yielding a single ReportReject with the failure message if one
 * fails. The impedance handler combines three replies for one of four output ways and yields one
 * GetAutoSetupImpedanceResultOperation: a sample count with the frequency table, and two halves of
 * the impedance data. Four thin wrappers fix the way index. The Dante handler flattens every
 * reply's parameter collections into one list and walks it with a single cursor in a fixed order,
 * so the collections must arrive in exactly the sequence the reads expect.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Extensions;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap;
using DalroVio.Audio.Common.Flexa.Operations;
using DalroVio.Audio.Common.Interfaces.RCP;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Protocols.Mezzo.Responses;
using DalroVio.Entities.Firmware;
using DalroVio.Extensions;
using DalroVio.Mathematics;
using DalroVio.Network;
using DalroVio.Wrapper.Audinate.Enums;
using DalroVio.Wrapper.Audinate.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;

namespace DalroVio.Audio.Protocols.Mezzo.Handlers
{
    /// <summary>
    /// The handlers are iterators, so no reply is checked or decoded until the caller enumerates
    /// the result. Each yields exactly one operation, either a reject or the decoded result.
    /// </summary>
    public static class MultiIncomingMessageHandlers
    {
        #region Impedance
        /// <summary>
        /// channel selects the way: 0 to 3 map to AutoSetupResultsWay1 to Way4. entries must hold
        /// exactly three replies in order: the sample count with the frequency table, then the
        /// first and second halves of the impedance samples.
        /// </summary>
        internal static IEnumerable<Entities.Operation> HandleGetAutoSetupImpedanceResultResponses(
            int channel, params ConversionEntry[] entries)
        {
            // Checked before any reply is validated, so two or four entries get this reject even
            // when each reply is valid.
            if (entries.Length != 3)
            {
                yield return new ReportReject("Invalid Responses count");
                yield break;
            }

            if (!MezzoProtocolHanlder.IsValidResponse(entries[0].OutgoingMessage, entries[0].IncomingMessage,
                out string msg))
            {
                yield return new ReportReject(msg);
                yield break;
            }

            // Collections[0] holds the sample count the device reports and Collections[1] the
            // frequency table; both are read below.
            var numberAvailableSamples = (BaseIncomingMessage)entries[0].IncomingMessage;

            if (!MezzoProtocolHanlder.IsValidResponse(entries[1].OutgoingMessage, entries[1].IncomingMessage,
                out msg))
            {
                yield return new ReportReject(msg);
                yield break;
            }

            var firstSampleRange = (BaseIncomingMessage)entries[1].IncomingMessage;

            if (!MezzoProtocolHanlder.IsValidResponse(entries[2].OutgoingMessage, entries[2].IncomingMessage,
                out msg))
            {
                yield return new ReportReject(msg);
                yield break;
            }

            var secondSampleRange = (BaseIncomingMessage)entries[2].IncomingMessage;

            MemoryAreaDetailed freqArea, zArea;
            IList<float> range;
            byte[] sample;
            IList<Complex> complexes;
            // An out-of-range channel is caught only here, after all three replies have passed
            // validation.
            switch (channel)
            {
                case 0:
                    freqArea = MezzoMemoryMap.Map.AutoSetup.AutoSetupResultsWay1.AutoSetupImpedanceResult.AutoSetupImpedanceFreq;
                    zArea = MezzoMemoryMap.Map.AutoSetup.AutoSetupResultsWay1.AutoSetupImpedanceResult.AutoSetupImpedanceZ;
                    break;
                case 1:
                    freqArea = MezzoMemoryMap.Map.AutoSetup.AutoSetupResultsWay2.AutoSetupImpedanceResult.AutoSetupImpedanceFreq;
                    zArea = MezzoMemoryMap.Map.AutoSetup.AutoSetupResultsWay2.AutoSetupImpedanceResult.AutoSetupImpedanceZ;
                    break;
                case 2:
                    freqArea = MezzoMemoryMap.Map.AutoSetup.AutoSetupResultsWay3.AutoSetupImpedanceResult.AutoSetupImpedanceFreq;
                    zArea = MezzoMemoryMap.Map.AutoSetup.AutoSetupResultsWay3.AutoSetupImpedanceResult.AutoSetupImpedanceZ;
                    break;
                case 3:
                    freqArea = MezzoMemoryMap.Map.AutoSetup.AutoSetupResultsWay4.AutoSetupImpedanceResult.AutoSetupImpedanceFreq;
                    zArea = MezzoMemoryMap.Map.AutoSetup.AutoSetupResultsWay4.AutoSetupImpedanceResult.AutoSetupImpedanceZ;
                    break;
                default:
                    yield return new ReportReject("Invalid Response start address");
                    yield break;
            }

            range = (IList<float>)freqArea.GetValue(numberAvailableSamples.Collections[1]);
            // The halves are concatenated with the first reply's bytes first, so the impedance
            // area decodes them as one buffer; swapping entries 1 and 2 would reorder the samples.
            sample = firstSampleRange.Collections[0].GetBytes().Merge(
                                         secondSampleRange.Collections[0].GetBytes()).ToArray();

            complexes = (IList<Complex>)zArea.GetValue(sample);
            // Count is the smallest of the reported sample count, the decoded frequencies and the
            // decoded complex values, so no list is read past its end. For example, a reported
            // count of 50 with 64 frequencies and 60 complex values gives 50 points.
            var count = (int)Math.Min(Math.Min(numberAvailableSamples.Collections[0].GetUInt32(0), range.Count), complexes.Count);

            var frequencies = new List<double>(count);
            var phases = new List<double>(count);
            // Each complex value adds its magnitude to the list passed as frequencies, and its
            // phase, converted from radians to degrees, to phases.
            foreach (var komplex in complexes.Take(count))
            {
                frequencies.Add(komplex.Magnitude);
                phases.Add(ConversionHelper.RadiantToDegree(komplex.Phase));
            }

            // Magnitudes, phases and the float frequency table, widened to double, are all cut to
            // count so the three lists line up index by index.
            var fc = new GetAutoSetupImpedanceResultOperation(channel, frequencies, phases,
                range.Take(count).Select(x => (double)x).ToList());

            yield return fc;
        }

        /// <summary>
        /// The entity argument is not read; the wrapper only fixes way 0. It returns the lazy
        /// sequence, so validation runs when the caller enumerates it.
        /// </summary>
        internal static IEnumerable<Entities.Operation> HandleGetAutoSetupImpedanceResultResponsesCh1(RemoteEntity entity, params ConversionEntry[] entries)
        {
            return HandleGetAutoSetupImpedanceResultResponses(0, entries);
        }

        /// <summary>
        /// Same as the Ch1 wrapper, with way index 1.
        /// </summary>
        internal static IEnumerable<Entities.Operation> HandleGetAutoSetupImpedanceResultResponsesCh2(RemoteEntity entity, params ConversionEntry[] entries)
        {
            return HandleGetAutoSetupImpedanceResultResponses(1, entries);
        }

        /// <summary>
        /// Same as the Ch1 wrapper, with way index 2.
        /// </summary>
        internal static IEnumerable<Entities.Operation> HandleGetAutoSetupImpedanceResultResponsesCh3(RemoteEntity entity, params ConversionEntry[] entries)
        {
            return HandleGetAutoSetupImpedanceResultResponses(2, entries);
        }

        /// <summary>
        /// Same as the Ch1 wrapper, with way index 3.
        /// </summary>
        internal static IEnumerable<Entities.Operation> HandleGetAutoSetupImpedanceResultResponsesCh4(RemoteEntity entity, params ConversionEntry[] entries)
        {
            return HandleGetAutoSetupImpedanceResultResponses(3, entries);
        }

        #endregion Impedance                        
        #region DanteInfo

        /// <summary>
        /// Expects the replies' collections, concatenated in entry order, to follow one fixed
        /// layout, 81 collections in all. Each settings block is a DataIsValid flag followed by
        /// that block's fields. A shorter list makes the List indexer throw
        /// ArgumentOutOfRangeException instead of yielding a reject.
        /// </summary>
        internal static IEnumerable<Entities.Operation> HandleGetReadDanteInfoResponse(RemoteEntity entity, params ConversionEntry[] entries)
        {
            var collections = new List<BaseRCPAdvParametersCollection>();

            foreach (var entry in entries)
            {
                // The first failing reply ends the sequence with its message, and collections
                // gathered from earlier replies are dropped.
                if (!MezzoProtocolHanlder.IsValidResponse(entry.OutgoingMessage, entry.IncomingMessage,
                    out var msg))
                {
                    yield return new ReportReject(msg);
                    yield break;
                }

                // A reply that is not a BaseIncomingMessage adds nothing to the list, which shifts
                // every later read of the fixed layout.
                if (entry.IncomingMessage is BaseIncomingMessage incomingMessageBase)
                {
                    collections.AddRange(incomingMessageBase.Collections);
                }
            }

            var operation = new GetDanteInfoOperation();
            // i is the single cursor into collections. Each block advances it by the same amount
            // whether its flag is set or not, which keeps the later blocks aligned.
            int i = 0;
            if (MezzoMemoryMap.Map.DanteSettings.DeviceIdentity.DataIsValid.GetUInt32(collections[i++]) != 0)
            {
                var tmpName = MezzoMemoryMap.Map.DanteSettings.DeviceIdentity.FriendlyName.GetString(collections[i++]);
                operation.Name = tmpName;
            }
            else
            {
                // Skips the unread friendly name field.
                i++;
            }

            if (MezzoMemoryMap.Map.DanteSettings.GeneralInfo.DataIsValid.GetUInt32(collections[i++]) != 0)
            {
                var tmpModel = MezzoMemoryMap.Map.DanteSettings.GeneralInfo.ModuleIDString.GetString(collections[i++]);
                var tmpAudinateFirmware = collections[i++].GetBytes();
                var buildDante =
                    MezzoMemoryMap.Map.DanteSettings.GeneralInfo.FirmwareBuild.GetUInt32(collections[i++]);
                operation.Model = tmpModel;
                // The firmware field is raw bytes: byte 3 becomes the major number, byte 2 the
                // minor, bytes 0 and 1 the build, and the separate FirmwareBuild value the
                // revision. With bytes 05 00 02 04 on a little-endian machine and a build value of
                // 7, the version is 4.2.5.7.
                operation.AudinateVersion = new Entities.Firmware.FirmwareVersion(
                    new Version(tmpAudinateFirmware[3], tmpAudinateFirmware[2], BitConverter.ToUInt16(tmpAudinateFirmware, 0), Convert.ToInt32(buildDante)));
            }
            else
            {
                // Skips the model string, firmware bytes and build value.
                i += 3;
            }

            if (MezzoMemoryMap.Map.DanteSettings.ModelManufacturerInfo.DataIsValid.GetUInt32(collections[i++]) != 0)
            {
                var tmpModelFirmware = collections[i++].GetBytes();
                var buildModel =
                    MezzoMemoryMap.Map.DanteSettings.ModelManufacturerInfo.FirmwareBuild.GetUInt32(collections[i++]);
                // Uses the same byte layout as the Audinate version above.
                operation.GarsalinVersion = new Entities.Firmware.FirmwareVersion(
                    new Version(tmpModelFirmware[3], tmpModelFirmware[2], BitConverter.ToUInt16(tmpModelFirmware, 0), Convert.ToInt32(buildModel)));
            }
            else
            {
                // Skips the firmware bytes and build value.
                i += 2;
            }

            if (MezzoMemoryMap.Map.DanteSettings.DeviceVLAN.VLANConfig.DataIsValid.GetUInt32(collections[i++]) != 0)
            {
                var port = MezzoMemoryMap.Map.DanteSettings.DeviceVLAN.VLANConfig.VLANCurrentID.GetByte(collections[i++]);
                operation.CurrentPort = port;
                // The two-entry port table is offered only when VLAN data is valid. Otherwise
                // AvailablePorts is empty and CurrentPort keeps whatever value the operation
                // started with.
                operation.AvailablePorts = new Dictionary<int, string>()
                {
                    {1, "Switched"},
                    {2, "Split"},
                };
            }
            else
            {
                operation.AvailablePorts = new Dictionary<int, string>();
                i++;
            }

            if (MezzoMemoryMap.Map.DanteSettings.AudioBasic.DataIsValid.GetUInt32(collections[i++]) != 0)
            {
                var numRx = Convert.ToInt32(MezzoMemoryMap.Map.DanteSettings.AudioBasic.RxChannels.GetValue(collections[i++]));
                var numTx = Convert.ToInt32(MezzoMemoryMap.Map.DanteSettings.AudioBasic.TxChannels.GetValue(collections[i++]));
                operation.NumRx = numRx;
                operation.NumTx = numTx;
            }
            else
            {
                // Skips the receive and transmit channel counts.
                i += 2;
            }

            int count = 0;
            // Four receive channels follow, each a flag plus the subscribed channel and device
            // strings. The loop position selects the matching Tapping slot.
            foreach (var rxChannelsSettingsArea in

                new[]
                {
                    MezzoMemoryMap.Map.DanteSettings.RoutingRXChannelsSettings.RXChannel1Settings,
                    MezzoMemoryMap.Map.DanteSettings.RoutingRXChannelsSettings.RXChannel2Settings,
                    MezzoMemoryMap.Map.DanteSettings.RoutingRXChannelsSettings.RXChannel3Settings,
                    MezzoMemoryMap.Map.DanteSettings.RoutingRXChannelsSettings.RXChannel4Settings
                })
            {
                if (rxChannelsSettingsArea.DataIsValid.GetUInt32(collections[i++]) != 0)
                {
                    var rxLabel = rxChannelsSettingsArea.SubscribedChannel.GetString(collections[i++]);
                    var rxDevice = rxChannelsSettingsArea.SubscribeDevice.GetString(collections[i++]);

                    // A channel counts as subscribed only when both strings are non-empty;
                    // otherwise the slot becomes PatchingData.None. An invalid block leaves the
                    // slot as it was.
                    if (string.IsNullOrEmpty(rxLabel) || string.IsNullOrEmpty(rxDevice))
                    {
                        operation.Tapping[count] = PatchingData.None;
                    }
                    else
                    {
                        operation.Tapping[count] = new PatchingData(rxLabel, rxDevice, null);
                    }

                }
                else
                {
                    i = i + 2;
                }

                count++;
            }

            count = 0;
            foreach (var rxRawChannelsSettingsArea in
                    new[]
                    {
                        MezzoMemoryMap.Map.DanteSettings.RoutingRXRawChannelsSettings.RXRawChannel1Settings,
                        MezzoMemoryMap.Map.DanteSettings.RoutingRXRawChannelsSettings.RXRawChannel2Settings,
                        MezzoMemoryMap.Map.DanteSettings.RoutingRXRawChannelsSettings.RXRawChannel3Settings,
                        MezzoMemoryMap.Map.DanteSettings.RoutingRXRawChannelsSettings.RXRawChannel4Settings
                    })
            {
                // Both the valid flag and RawLink are read every time, so the cursor always moves
                // by 2 plus 6 per channel. Raw data is filled only when the flag is set and the
                // link value is above zero.
                var dataValid = rxRawChannelsSettingsArea.DataIsValid.GetUInt32(collections[i++]) != 0;
                var hasLink = rxRawChannelsSettingsArea.RawLink.GetUInt16(collections[i++]) > 0;
                if (dataValid && hasLink)
                {
                    var ipAddress = rxRawChannelsSettingsArea.IPAddress.GetIPAddress(collections[i++]);
                    var port = rxRawChannelsSettingsArea.Port.GetUInt16(collections[i++]);
                    var flowIndex = rxRawChannelsSettingsArea.TxFlowChannelNumber.GetUInt16(collections[i++]);
                    // An encoding value of 16 maps to L16; any other value, including 0, maps to
                    // L24.
                    var encoding = rxRawChannelsSettingsArea.Encoding.GetUInt16(collections[i++]) == 16
                        ? EncodingType.L16
                        : EncodingType.L24;

                    var sampleRate = rxRawChannelsSettingsArea.SampleRate.GetUInt32(collections[i++]);
                    var offset = rxRawChannelsSettingsArea.MediaClockOffset.GetUInt32(collections[i++]);
                    // The slot is copied, given its raw data and written back, which keeps the
                    // change if PatchingData is a value type. The label and device set by the
                    // previous loop stay in place.
                    var data = operation.Tapping[count];
                    data.RawData = new RawPatchingData(flowIndex, sampleRate, ipAddress.ToString(), port, offset, encoding);
                    operation.Tapping[count] = data;
                }
                else
                {
                    // Skips IP address, port, flow channel, encoding, sample rate and clock
                    // offset.
                    i = i + 6;
                }

                count++;
            }

            count = 0;
            // Four transmit channels follow, each a flag plus one label string stored in the
            // matching TxLabels slot.
            foreach (var txChannelsSettingsArea in
                    new[]
                    {
                        MezzoMemoryMap.Map.DanteSettings.RoutingTXChannelsSettings.TXChannel1Settings,
                        MezzoMemoryMap.Map.DanteSettings.RoutingTXChannelsSettings.TXChannel2Settings,
                        MezzoMemoryMap.Map.DanteSettings.RoutingTXChannelsSettings.TXChannel3Settings,
                        MezzoMemoryMap.Map.DanteSettings.RoutingTXChannelsSettings.TXChannel4Settings
                    })
            {
                if (txChannelsSettingsArea.DataIsValid.GetUInt32(collections[i++]) != 0)
                {
                    var txLabel = txChannelsSettingsArea.ChannelLabel.GetString(collections[i++]);
                    operation.TxLabels[count] = txLabel;
                }
                else
                {
                    // Skips the unread label.
                    i++;
                }

                count++;
            }

            // The block is a flag, the current rate, the count of supported rates and four fixed
            // supported-rate slots.
            if (MezzoMemoryMap.Map.DanteSettings.DeviceSampleRate.DataIsValid.GetUInt32(collections[i++]) != 0)
            {
                var activeSampleRate =
                    Convert.ToInt32(MezzoMemoryMap.Map.DanteSettings.DeviceSampleRate.CurrentSampleRate.GetValue(
                        collections[i++]));
                operation.CurrentSampleRate = activeSampleRate;
                var numSupportedSampleRates =
                    Convert.ToUInt16(
                        MezzoMemoryMap.Map.DanteSettings.DeviceSampleRate.NumberOfSupportedSampleRates.GetValue(
                            collections[i++]));
                var supportedSampleRates = new[]
                {
                    Convert.ToInt32(
                        MezzoMemoryMap.Map.DanteSettings.DeviceSampleRate.SupportedSampleRate1.GetValue(
                            collections[i++])),
                    Convert.ToInt32(
                        MezzoMemoryMap.Map.DanteSettings.DeviceSampleRate.SupportedSampleRate2.GetValue(
                            collections[i++])),
                    Convert.ToInt32(
                        MezzoMemoryMap.Map.DanteSettings.DeviceSampleRate.SupportedSampleRate3.GetValue(
                            collections[i++])),
                    Convert.ToInt32(
                        MezzoMemoryMap.Map.DanteSettings.DeviceSampleRate.SupportedSampleRate4.GetValue(
                            collections[i++])),
                };
                // Take limits the four fixed slots to the reported count: 2 keeps the first two
                // rates, 0 keeps none, and any value above 4 keeps all four.
                operation.AvailableSampleRates.AddRange(supportedSampleRates.Take(numSupportedSampleRates));
            }
            else
            {
                // Skips the current rate, the count and the four supported rates.
                i = i + 6;
            }

            // Only the unicast latency field follows this flag.
            if (MezzoMemoryMap.Map.DanteSettings.DeviceRoutingPerformance.DataIsValid.GetUInt32(collections[i++]) != 0)
            {
                var latency =
                    Convert.ToInt32(MezzoMemoryMap.Map.DanteSettings.DeviceRoutingPerformance.UnicastLatency.GetValue(
                        collections[i++]));
                operation.Latency = latency;
            }
            else
            {
                i++;
            }

            if (MezzoMemoryMap.Map.DanteSettings.DeviceAES67.DataIsValid.GetUInt32(collections[i++]) != 0)
            {
                var status = Convert.ToByte(MezzoMemoryMap.Map.DanteSettings.DeviceAES67.Aes67Current.GetValue(
                    collections[i++]));
                // Only a value of exactly 1 reports AES67 as on; every other value reports it as
                // off.
                operation.Aes67Status = status == 1;
            }
            else
            {
                i++;
            }

            // The PTP block is a flag followed by domain, priority 1 and priority 2, each
            // converted to a byte.
            if (MezzoMemoryMap.Map.DanteSettings.DevicePTPInfo.DataIsValid.GetUInt32(collections[i++]) != 0)
            {
                var domain = Convert.ToByte(MezzoMemoryMap.Map.DanteSettings.DevicePTPInfo.Domain.GetValue(collections[i++]));
                operation.PtpDomain = domain;
                var priority1 = Convert.ToByte(MezzoMemoryMap.Map.DanteSettings.DevicePTPInfo.Priority1.GetValue(collections[i++]));
                operation.PtpPriority1 = priority1;
                var priority2 = Convert.ToByte(MezzoMemoryMap.Map.DanteSettings.DevicePTPInfo.Priority2.GetValue(collections[i++]));
                operation.PtpPriority2 = priority2;
            }
            else
            {
                // Skips domain and both priorities, leaving the cursor at the end of the layout.
                i = i + 3;
            }

            // Reached only when every reply is valid, and yields the single filled operation.
            yield return operation;
        }

        #endregion DanteInfo
    }
}
