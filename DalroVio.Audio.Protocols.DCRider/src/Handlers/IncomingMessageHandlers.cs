/*
 * Decodes DCRider responses into Operation objects: Dante/AES67 status, fast and slow meter
 * readings with alarms, a locking area's lock state and the network interface settings. The
 * list-based handlers walk the memory map's areas in field order and consume the response's
 * parameter collections through a running index, so the collections must arrive in that same order
 * and count. The message-based overloads cast the incoming message to the expected response type
 * and pass its Collections on. Each handler produces a single operation, and decoding inside the
 * iterator methods only runs when the result is enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Extensions;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Common.Flexa.DCRider.MemoryMap;
using static DalroVio.Audio.Common.Flexa.DCRider.MemoryMap.DCRiderArea.AES67Area;
using static DalroVio.Audio.Common.Flexa.DCRider.MemoryMap.DCRiderArea.ClientAreaArea.ClientSpareArea.LockingArea;
using static DalroVio.Audio.Common.Flexa.DCRider.MemoryMap.DCRiderArea.InputsArea;
using static DalroVio.Audio.Common.Flexa.DCRider.MemoryMap.DCRiderArea.OutputsArea;
using DalroVio.Audio.Common.Flexa.Operations;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Protocols.DCRider.Helpers;
using DalroVio.Audio.Protocols.DCRider.Responses;
using DalroVio.Audio.Protocols.PBusX.Messages.Requests;
using DalroVio.Audio.Protocols.PBusX.Messages.Responses;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Network;
using DalroVio.Wrapper.Audinate.Enums;
using DalroVio.Wrapper.Audinate.Models;

namespace DalroVio.Audio.Protocols.DCRider.Handlers
{
    internal static class IncomingMessageHandlers
    {
        /// <summary>
        /// Consumes collections strictly in sequence: five for general info, nine per RX channel,
        /// one for VLAN and three for PTP. For example, a map with 2 RX channels needs 5 + 18 + 4 =
        /// 27 collections, and fewer makes the indexer throw partway through enumeration.
        /// </summary>
        internal static IEnumerable<Operation> HandleReadDanteInfo(RemoteEntity entity,
            IReadOnlyList<BaseRCPAdvParametersCollection> allCollections)
        {
            var newState = new GetDanteInfoOperation();

            var aes67Area = DCRiderMemoryMap.Map.AES67.AES67Readings;
            var idx = 0;

            // General info
            newState.Name = aes67Area.GeneralInfo.DeviceName.GetString(allCollections[idx++]);
            newState.NumRx = (int?)aes67Area.GeneralInfo.RxChannels.GetUInt32(allCollections[idx++]);
            newState.NumTx = (int?)aes67Area.GeneralInfo.TxChannels.GetUInt32(allCollections[idx++]);
            // The device latency reading is scaled by 1000 before it is stored, so a reading of 2
            // becomes 2000.
            newState.Latency = (int?)(aes67Area.GeneralInfo.Latency.GetUInt32(allCollections[idx++]) * 1000);
            newState.CurrentSampleRate = (int?)aes67Area.GeneralInfo.SampleRate.GetUInt32(allCollections[idx++]);

            // Only 48000 is ever offered as an available sample rate, whatever CurrentSampleRate
            // was read as.
            newState.AvailableSampleRates.Add(48000);

            var counter = 0;

            // Matrix RX
            var matrixRXs = aes67Area.RoutingRXChannelsSettings.GetFields().OfType<AES67ReadingsArea.RoutingRXChannelsSettingsArea.RXChannel_SettingsArea>();
            // Channels are visited in the memory map's field order, and counter turns that order
            // into the Tapping index, so the first RX area fills Tapping[0].
            foreach (var rxArea in matrixRXs)
            {
                // The subscribed channel comes before the device name because that is the order
                // the collections follow within each channel block.
                var srcChannel = rxArea.SubscribedChannel.GetString(allCollections[idx++]);
                var srcDevice = rxArea.SubscribeDevice.GetString(allCollections[idx++]);

                RawPatchingData? patching;

                // Any nonzero link byte counts as an active link, and only then are the stream
                // details decoded.
                var isLinkActive = rxArea.RawLink.GetByte(allCollections[idx++]) > 0;
                if (isLinkActive)
                {
                    // The six stream collections are read in this fixed order: address, port, flow
                    // channel, encoding, sample rate and media clock offset.
                    var txIpAddress = rxArea.IPAddress.GetIPAddress(allCollections[idx++]);
                    var txPort = rxArea.Port.GetUInt16(allCollections[idx++]);
                    var txFlowChannelNumber = rxArea.TxFlowChannelNumber.GetByte(allCollections[idx++]);
                    var encoding = rxArea.Encoding.GetByte(allCollections[idx++]);
                    EncodingType encodingType;
                    // Only 16 selects L16; 24 and every other value, including 0, fall back to
                    // L24.
                    switch (encoding)
                    {
                        case 16:
                            encodingType = EncodingType.L16;
                            break;
                        case 24:
                            encodingType = EncodingType.L24;
                            break;
                        default:
                            encodingType = EncodingType.L24;
                            break;
                    }

                    var samplingRate = rxArea.SampleRate.GetUInt32(allCollections[idx++]);
                    var latency = rxArea.MediaClockOffset.GetUInt32(allCollections[idx++]); //latency in nanosecond

                    // The transmitter address is kept as its string form, and the media clock
                    // offset is passed through unchanged as the latency.
                    patching = new RawPatchingData(
                        txFlowChannelNumber,
                        samplingRate,
                        txIpAddress.ToString(),
                        txPort,
                        latency,
                        encodingType);
                }
                else
                {
                    // The response still carries the six stream collections for an inactive
                    // channel, so skipping them keeps idx lined up with the next channel's block.
                    // Without this step every later channel, and the VLAN and PTP reads, would
                    // decode the wrong collections.
                    idx += 6;
                    patching = null;
                }

                // If either name is missing the channel is reported as unsubscribed, but the
                // with-expression still attaches any decoded raw stream data. An active link with
                // empty names therefore keeps its address and port.
                if (string.IsNullOrEmpty(srcDevice) || string.IsNullOrEmpty(srcChannel))
                    newState.Tapping[counter] = PatchingData.None with { RawData = patching};
                else
                    newState.Tapping[counter] = new PatchingData(srcChannel, srcDevice, patching);

                // counter only advances once per channel, whether or not the link was active.
                counter++;
            }

            // Network
            newState.CurrentPort = aes67Area.NetworkBasic.VLANConfig.GetByte(allCollections[idx++]);

            // PTP
            newState.PtpDomain = aes67Area.DevicePTPInfo.Domain.GetByte(allCollections[idx++]);
            // The PTP priorities follow the domain as the last three collections of the response.
            newState.PtpPriority1 = aes67Area.DevicePTPInfo.Priority1.GetByte(allCollections[idx++]);
            newState.PtpPriority2 = aes67Area.DevicePTPInfo.Priority2.GetByte(allCollections[idx++]);

            // The whole Dante state is returned as a single operation after every collection has
            // been consumed.
            yield return newState;
        }

        internal static IEnumerable<Operation> HandleReadDanteInfo(RemoteEntity entity, PBusXOutgoingMessage outgoingMessage, PBusXIncomingMessage incomingMessage)
        {
            // This overload is not an iterator, so a wrong message type fails on the cast right
            // away, while the decoding is deferred until the returned sequence is enumerated.
            var response = (ReadDanteInfoResponse)incomingMessage;

            return HandleReadDanteInfo(entity, response.Collections);
        }

        internal static IEnumerable<Operation> HandleReadFastMeters(RemoteEntity entity, PBusXOutgoingMessage outgoingMessage, PBusXIncomingMessage incomingMessage)
        {
            // The cast happens at call time, as in the Dante overload, and the real work is done
            // by the list-based overload.
            var response = (ReadFastMeterResponse)incomingMessage;

            return HandleReadFastMeters(entity, response.Collections);
        }

        /// <summary>
        /// Uses two collections per input (the input meter, then the matrix meter) and two per
        /// output (the way meter, then the limiters). Fields are read by offset inside one
        /// collection rather than one collection each, so 4 inputs and 4 outputs need 16
        /// collections.
        /// </summary>
        internal static IEnumerable<Operation> HandleReadFastMeters(RemoteEntity entity, IReadOnlyList<BaseRCPAdvParametersCollection> allCollections)
        {
            var newState = new ReadingsMetersOperation();

            var idx = 0;
            foreach (var inputs in DCRiderMemoryMap.Map.Inputs.GetFields().OfType<Inputs_Area>())
            {
                var selectedInput = new ReadingsMetersOperation.SourceSelectionValue();
                var mainMeter = inputs.FastMeters.FastMeterInput;
                // FindOffset finds the field's position inside the meter area, so the reads work
                // no matter where the collection starts in device memory.
                selectedInput.FirstSource.Values.Peak = allCollections[idx].GetSingle(mainMeter.FindOffset(mainMeter.ChannelSourceVPeak));
                selectedInput.FirstSource.Values.Rms = allCollections[idx].GetSingle(mainMeter.FindOffset(mainMeter.ChannelSourceVRms));
                selectedInput.FirstSource.States.Clip = allCollections[idx].GetBoolean(mainMeter.FindOffset(mainMeter.ChannelClip));
                selectedInput.FirstSource.States.Presence = allCollections[idx].GetBoolean(mainMeter.FindOffset(mainMeter.ChannelSignalPresence));

                //Duplicate source selection values
                selectedInput.SecondSource.Values.Peak = selectedInput.FirstSource.Values.Peak;
                selectedInput.SecondSource.Values.Rms = selectedInput.FirstSource.Values.Rms;
                selectedInput.SecondSource.States.Clip = selectedInput.FirstSource.States.Clip;
                selectedInput.SecondSource.States.Presence = selectedInput.FirstSource.States.Presence;

                selectedInput.ThirdSource.Values.Peak = selectedInput.FirstSource.Values.Peak;
                selectedInput.ThirdSource.Values.Rms = selectedInput.FirstSource.Values.Rms;
                selectedInput.ThirdSource.States.Clip = selectedInput.FirstSource.States.Clip;
                selectedInput.ThirdSource.States.Presence = selectedInput.FirstSource.States.Presence;

                selectedInput.FourthSource.Values.Peak = selectedInput.FirstSource.Values.Peak;
                selectedInput.FourthSource.Values.Rms = selectedInput.FirstSource.Values.Rms;
                selectedInput.FourthSource.States.Clip = selectedInput.FirstSource.States.Clip;
                selectedInput.FourthSource.States.Presence = selectedInput.FirstSource.States.Presence;

                // SelectedBackup is set to the constant 2 for every input rather than read from
                // the device.
                selectedInput.SelectedBackup = 2;
                
                newState.SourceSelection.Add(selectedInput);
                // idx moves on only after all four input-meter fields are read, so the matrix
                // values come from the following collection.
                idx++;

                var matrix = inputs.FastMeters.FastMeterMatrix;
                // InputMatrix gets one entry per input, in step with SourceSelection, so the two
                // lists share the same indexes.
                newState.InputMatrix.Add(new ReadingsMetersOperation.InputMatrixValue
                {
                    Peak = allCollections[idx].GetSingle(matrix.FindOffset(matrix.VPeakMatrix)),
                    Rms = allCollections[idx].GetSingle(matrix.FindOffset(matrix.VRmsMatrix))
                });
                idx++;
            }

            // Outputs are read only after every input pair, which places their collections after
            // the 2 × input-count input collections.
            foreach (var inputs in DCRiderMemoryMap.Map.Outputs.GetFields().OfType<Outputs_Area>())
            {
                var meter = inputs.FastMetersOutput.FastMeterWays;
                var processValue = new ReadingsMetersOperation.OutputProcessValue();
                processValue.Peak = allCollections[idx].GetSingle(meter.FindOffset(meter.FastMeterWaysVPeak));
                processValue.Rms = allCollections[idx].GetSingle(meter.FindOffset(meter.FastMeterWaysVRms));
                processValue.IPeak = allCollections[idx].GetSingle(meter.FindOffset(meter.FastMeterWaysIPeak));
                processValue.IRms = allCollections[idx].GetSingle(meter.FindOffset(meter.FastMeterWaysIRms));
                processValue.Headroom = allCollections[idx].GetSingle(meter.FindOffset(meter.FastMeterWaysHeadroom));
                processValue.SignalPresence = allCollections[idx].GetBoolean(meter.FindOffset(meter.FastMeterWaysSignalPresence));
                processValue.SignalClipping = allCollections[idx].GetBoolean(meter.FindOffset(meter.FastMeterWaysSignalClipping));
                // The way meter and the limiter readings for an output sit in two consecutive
                // collections that feed the same OutputProcessValue.
                idx++;

                var limiters = inputs.FastMetersOutput.FastMeterWaysLimiters;
                processValue.UserGainReductionClipLimiter = allCollections[idx].GetSingle(limiters.FindOffset(limiters.FastMeterWaysGainReductionClipLimiter));
                processValue.UserGainReductionVoltageLimiterPeak = allCollections[idx].GetSingle(limiters.FindOffset(limiters.FastMeterWaysGainReductionVoltageLimiterPeak));
                processValue.UserGainReductionVoltageLimiterRms = allCollections[idx].GetSingle(limiters.FindOffset(limiters.FastMeterWaysGainReductionVoltageLimiterRms));
                processValue.UserGainReductionTotal = allCollections[idx].GetSingle(limiters.FindOffset(limiters.FastMeterWaysGainReductionTotal));
                idx++;

                // The entry is added only after both collections are read, so OutputProcess holds
                // one complete value per output area.
                newState.OutputProcess.Add(processValue);
            }

            yield return newState;
        }

        internal static IEnumerable<Operation> HandleReadLockingAreaResponse(RemoteEntity entity, PBusXOutgoingMessage outgoingMessage, PBusXIncomingMessage incomingMessage)
        {
            var message = (ReadLockingAreaResponse)incomingMessage;

            // An empty response is turned into a rejection instead of an exception, and nothing
            // else is yielded.
            if (message.Collections.Count == 0)
            {
                yield return new ReportReject("Invalid response");

                yield break;
            }

            // The locking area is found by matching the first collection's start address against
            // each known locking area; any later collections are not looked at.
            var selectedLockingArea = DCRiderMemoryMap.GetLockingAreas().FirstOrDefault(x => x.StartAddress == message.Collections[0].Address);
            if (selectedLockingArea == null)
            {
                yield return new ReportReject("No matching locking area found");

                yield break;
            }

            // Only the low byte of the 32-bit value at offset 0 is kept before it is turned into
            // LockingType, so 0x00000103 becomes 0x03.
            var possibleLocks = (LockingType)(byte)message.Collections[0].GetInt32(0);
            // Trim removes NUL padding from both ends, so a password shorter than its field comes
            // back without trailing zero characters.
            var password = message.Collections[0].GetString((int)selectedLockingArea.Password.Size, 4).Trim('\0');
            // The operation carries the matched area's LockingId, which tells the caller which
            // lock the state belongs to.
            yield return new GetLockOperation(selectedLockingArea.LockingId, possibleLocks, password);
        }

        internal static IEnumerable<Operation> HandleReadNetworkSettingsResponse(RemoteEntity entity, PBusXOutgoingMessage outgoingMessage,
            PBusXIncomingMessage incomingMessage)
        {
            var operation = new GetNetworkStatusOperation();
            var message = (ReadNetworkSettingsResponse)incomingMessage;
            var area = DCRiderMemoryMap.Map.AES67.AES67Readings.NetworkBasic;

            // Only the first collection is decoded, and the handler assumes one is present.
            var col = message.Collections[0];
            // A Mode byte of 0x04 means static addressing, and any other value is reported as
            // dynamic.
            var mode = area.GetByte(col, area.Mode) == 0x04 ? "static" : "dynamic";
            // The single interface is named eth0 with the mode added, for example eth0:static.
            var interf = new GetNetworkStatusOperation.NetInterface($"eth0:{mode}");
            interf.Ip = area.GetIPAddress(col, area.IPAddress);
            interf.NetMask = area.GetIPAddress(col, area.NetMask);
            interf.Gateway = area.GetIPAddress(col, area.Gateway);
            interf.MacAddress = area.GetPhysicalAddress(col, area.MACAddress);
            operation.Interfaces.Add(interf);
            yield return operation;
        }

        /// <summary>
        /// Consumes one machine-alarm collection, one readings collection, one per input, two per
        /// output and a final standby collection. With 4 inputs and 4 outputs that is 3 + 4 + 8 =
        /// 15 collections.
        /// </summary>
        internal static IEnumerable<Operation> HandleReadSlowMeters(RemoteEntity entity, IReadOnlyList<BaseRCPAdvParametersCollection> allCollections)
        {
            var newState = new ReadingsSlowOperation();

            var idx = 0;
            var machineArea = DCRiderMemoryMap.Map.MachineAlarms;
            var machineAlarmsFlags = allCollections[idx].GetUInt32(machineArea.FindOffset(machineArea.MachineAlarmsFlags));
            // The raw alarm bit field is handed to the helper, which records the machine alarms on
            // newState.
            DCRiderProtocolHelper.HandleMachineAlarms(newState, machineAlarmsFlags);
            idx++;

            var readings = DCRiderMemoryMap.Map.Readings;
            newState.ArmInfoSlow.TemperatureCombined = allCollections[idx].GetSingle(readings.FindOffset(readings.CombinedTemperature));
            // Casting the single to int? truncates toward zero, so a reading of 57.9 is stored as
            // 57.
            newState.ArmInfoSlow.TemperaturePercenage = (int?)allCollections[idx].GetSingle(readings.FindOffset(readings.PercentageTemperature));
            idx++;

            var channelIdx = 0;
            foreach (var inputs in DCRiderMemoryMap.Map.Inputs.GetFields().OfType<Inputs_Area>())
            {
                var inputsAlarm = inputs.SlowMeters.SlowMetersInputAlarms;
                var inputAlarmsFlags = allCollections[idx].GetUInt32(inputsAlarm.FindOffset(inputsAlarm.InputAlarmsFlags));

                // Makes sure an alarm status entry exists at channelIdx before the helper writes
                // to it, so the list grows by one per input.
                if (newState.ChannelAlarmStatuses.Count <= channelIdx)
                    newState.ChannelAlarmStatuses.Add(new ReadingsSlowOperation.ChannelAlarmStatus());

                DCRiderProtocolHelper.HandleInputAlarms(newState, channelIdx, inputAlarmsFlags);
                idx++;
                channelIdx++;
            }

            // channelIdx is reset so output alarms land in the same per-channel entries the input
            // pass created. Outputs beyond the number of inputs add new entries through the guard
            // below.
            channelIdx = 0;
            foreach (var outputs in DCRiderMemoryMap.Map.Outputs.GetFields().OfType<Outputs_Area>())
            {
                var waysSlowMeters = outputs.SlowMetersOutput.SlowMeterWaysPilotTone;
                // The pilot-tone values come from the first of the two collections used by each
                // output, and the alarm flags come from the second.
                newState.OutputProcess.Add(new ReadingsSlowOperation.OutputProcessValue()
                {
                    PilotToneDetectionRms = allCollections[idx].GetSingle(waysSlowMeters.FindOffset(waysSlowMeters.DetectionWays)),
                    PilotToneDetectionImpedanceRms = allCollections[idx].GetSingle(waysSlowMeters.FindOffset(waysSlowMeters.DetectionImpedanceWays)),
                    PilotToneDetectedRms = allCollections[idx].GetBoolean(waysSlowMeters.FindOffset(waysSlowMeters.DetectedRmsWays)),
                    PilotToneDetectedImpedanceRms = allCollections[idx].GetBoolean(waysSlowMeters.FindOffset(waysSlowMeters.DetectedImpedanceWays)),
                    PilotToneDetectionRmsIsValid = allCollections[idx].GetBoolean(waysSlowMeters.FindOffset(waysSlowMeters.DetectionRmsIsValidWays)),
                    PilotToneDetectionImpedanceRmsIsValid = allCollections[idx].GetBoolean(waysSlowMeters.FindOffset(waysSlowMeters.DetectionImpedanceRmsIsValidWays))
                }); idx++;

                var outputsAlarm = outputs.SlowMetersOutput.SlowMetersOutputAlarms;
                var outputAlarmsFlags = allCollections[idx].GetUInt32(outputsAlarm.FindOffset(outputsAlarm.OutputAlarmsFlags));

                // The same guard applies here, so an output count larger than the input count
                // cannot write past the end of the list.
                if (newState.ChannelAlarmStatuses.Count <= channelIdx)
                    newState.ChannelAlarmStatuses.Add(new ReadingsSlowOperation.ChannelAlarmStatus());

                DCRiderProtocolHelper.HandleOutputAlarms(newState, channelIdx, outputAlarmsFlags);
                idx++;
                channelIdx++;
            }

            // Any nonzero standby value marks standby as active; this is the last collection, read
            // after all the output pairs.
            newState.IsStandbyActive = DCRiderMemoryMap.Map.Standby.Standby.GetUInt32(allCollections[idx]) != 0;

            yield return newState;
        }

        internal static IEnumerable<Operation> HandleReadSlowMeters(RemoteEntity entity, PBusXOutgoingMessage outgoingMessage, PBusXIncomingMessage incomingMessage)
        {
            var response = (ReadSlowMeterResponse)incomingMessage;

            // This overload casts the message and forwards its collections, so both entry points
            // decode them the same way.
            return HandleReadSlowMeters(entity, response.Collections);
        }
    }
}
