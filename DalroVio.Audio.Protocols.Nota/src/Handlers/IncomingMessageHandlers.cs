/*
 * Turns device read responses into Operation objects. Each response arrives as an ordered list of
 * parameter collections, and each handler walks the NotaMemoryMap areas in a fixed order, moving a
 * running index iCount through that list, so the list must hold the areas in exactly that order;
 * one step out of line shifts every later value. The overloads that take a message cast it to its
 * response type and either pass its Collections to the list-based overload or decode it in place.
 * Every decoder is an iterator that yields one operation, so its work runs only when the result is
 * enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Extensions;
using DalroVio.Audio.Common.Flexa.Nota.MemoryMap;
using DalroVio.Audio.Common.Flexa.Operations;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Protocols.Nota.Helpers;
using DalroVio.Audio.Protocols.Nota.Requests;
using DalroVio.Audio.Protocols.Nota.Responses;
using DalroVio.Audio.Protocols.PBusX.Messages.Requests;
using DalroVio.Audio.Protocols.PBusX.Messages.Responses;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Network;
using DalroVio.Wrapper.Audinate;
using DalroVio.Wrapper.Audinate.Enums;
using DalroVio.Wrapper.Audinate.Models;
using System.Net.NetworkInformation;
using System;
using System.Net;
using System.Net.Sockets;

namespace DalroVio.Audio.Protocols.Nota.Handlers
{
    /// <summary>
    /// All message handlers share the parameters (entity, outgoing message, incoming message) and
    /// return a sequence of operations; the list-based overloads take the collections directly
    /// instead.
    /// </summary>
    internal static class IncomingMessageHandlers
    {
        /// <summary>
        /// Each parameter sits in its own collection, taken by position: five general-info values,
        /// nine slots per RX channel, one VLAN value and three PTP values. With two RX channels
        /// that is 5 + 18 + 4 = 27 collections read.
        /// </summary>
        internal static IEnumerable<Operation> HandleReadDanteInfo(RemoteEntity entity, IReadOnlyList<BaseRCPAdvParametersCollection> allCollections)
        {
            // This overload is an iterator, so a short list only raises its index error when the
            // caller enumerates the result.
            var danteInfoOperation = new GetDanteInfoOperation();

            var danteReadings = NotaMemoryMap.Map.AES67.AES67Readings;

            //Comupte the number of parmaeters received
            Int32 iCount = 0;

            // Info
            danteInfoOperation.Name = danteReadings.GeneralInfo.DeviceName.GetString(allCollections[iCount++]);
            danteInfoOperation.NumRx = (int)danteReadings.GeneralInfo.RxChannels.GetUInt32(allCollections[iCount++]);
            danteInfoOperation.NumTx = (int)danteReadings.GeneralInfo.TxChannels.GetUInt32(allCollections[iCount++]);
            // The raw latency is scaled by 1000 before it is stored, so a device value of 2
            // becomes 2000.
            danteInfoOperation.Latency = (int)danteReadings.GeneralInfo.Latency.GetUInt32(allCollections[iCount++]) * 1000;
            danteInfoOperation.CurrentSampleRate = (int)danteReadings.GeneralInfo.SampleRate.GetUInt32(allCollections[iCount++]);
            // Only 48000 is offered as an available rate, whatever CurrentSampleRate reads back
            // as.
            danteInfoOperation.AvailableSampleRates.Add(48000); // SR_48

            // Tx Flows
            Int32 iTapping = 0;
            // Channel areas are visited in the order GetFields returns them, and iTapping follows
            // that order, so Tapping needs one slot per channel area.
            foreach (var rxSettings in danteReadings.RoutingRXChannelsSettings.GetFields().OfType<NotaArea.AES67Area.AES67ReadingsArea.RoutingRXChannelsSettingsArea.RXChannel_SettingsArea>())
            {
                //Read parameters
                var subscribedChannel = rxSettings.SubscribedChannel.GetString(allCollections[iCount++]);
                var subscribedDevice = rxSettings.SubscribeDevice.GetString(allCollections[iCount++]);
                // RawLink decides whether the next six collections are decoded or skipped.
                var rawlink = rxSettings.RawLink.GetByte(allCollections[iCount++]);

                //Check parameters
                RawPatchingData? patchingRule = null;
                if (rawlink > 0) //0-OFF; 1-ON
                {
                    // These six reads run only when RawLink is nonzero, and they must stay in this
                    // order to match the response.
                    var address = rxSettings.IPAddress.GetIPAddress(allCollections[iCount++]);
                    var port = rxSettings.Port.GetUInt16(allCollections[iCount++]);
                    var txFlowChannelNumber = rxSettings.TxFlowChannelNumber.GetByte(allCollections[iCount++]);
                    var enc = rxSettings.Encoding.GetByte(allCollections[iCount++]);
                    var sampleRate = rxSettings.SampleRate.GetUInt32(allCollections[iCount++]);
                    var mediaClockOffset = rxSettings.MediaClockOffset.GetUInt32(allCollections[iCount++]);

                    //Encoding
                    EncodingType encType = enc switch
                    {
                        16 => EncodingType.L16,
                        24 => EncodingType.L24,
                        _ => EncodingType.L24
                    };

                    // An encoding byte of 16 gives L16, 24 gives L24, and any other value also
                    // gives L24. The address is stored in its string form.
                    patchingRule = new RawPatchingData(txFlowChannelNumber, sampleRate, address.ToString(), port, mediaClockOffset, encType);
                }
                else
                {
                    // With the link off, the response still carries the six raw-link slots, so
                    // they are skipped to keep the index in line. A channel that starts at index 8
                    // reads 8, 9 and 10, then jumps from 11 to 17.
                    iCount += 6;
                }

                // If either the channel name or the device name is empty, the entry is
                // PatchingData.None. It still carries the raw rule, which may be non-null when
                // RawLink was on.
                if (string.IsNullOrEmpty(subscribedChannel) || string.IsNullOrEmpty(subscribedDevice))
                {
                    var patchingData = PatchingData.None;
                    patchingData.RawData = patchingRule;
                    danteInfoOperation.Tapping[iTapping] = patchingData;
                }
                else
                {
                    danteInfoOperation.Tapping[iTapping] = new PatchingData(subscribedChannel, subscribedDevice, patchingRule);
                }

                iTapping++;
            }

            // The VLAN configuration byte follows the last channel and is reported as CurrentPort.
            danteInfoOperation.CurrentPort = danteReadings.NetworkBasic.VLANConfig.GetByte(allCollections[iCount++]);

            // The three PTP bytes close the list, in the order domain, priority 1, priority 2.
            danteInfoOperation.PtpDomain = danteReadings.DevicePTPInfo.Domain.GetByte(allCollections[iCount++]);
            danteInfoOperation.PtpPriority1 = danteReadings.DevicePTPInfo.Priority1.GetByte(allCollections[iCount++]);
            danteInfoOperation.PtpPriority2 = danteReadings.DevicePTPInfo.Priority2.GetByte(allCollections[iCount++]);

            yield return danteInfoOperation;
        }

        /// <summary>
        /// This overload is not an iterator, so the cast runs on the call itself and a response of
        /// another type throws at once.
        /// </summary>
        internal static IEnumerable<Operation> HandleReadDanteInfo(RemoteEntity entity, PBusXOutgoingMessage outgoingMessage, PBusXIncomingMessage incomingMessage)
        {
            var message = (ReadDanteInfoResponse)incomingMessage;

            return HandleReadDanteInfo(entity, message.Collections);
        }



        /// <summary>
        /// The cast runs when this method is called. Decoding runs later, when the returned
        /// sequence is enumerated.
        /// </summary>
        internal static IEnumerable<Operation> HandleReadFastMeters(RemoteEntity entity, PBusXOutgoingMessage outgoingMessage, PBusXIncomingMessage incomingMessage)
        {
            var message = (ReadFastMeterResponse)incomingMessage;

            return HandleReadFastMeters(entity, message.Collections);
        }

        /// <summary>
        /// Unlike the Dante decoder, each collection here holds a whole area, and single values are
        /// read at FindOffset positions inside it. Each input uses two collections and each output
        /// uses two. With 4 inputs and 4 outputs, 16 collections are read and the output data
        /// starts at index 8.
        /// </summary>
        internal static IEnumerable<Operation> HandleReadFastMeters(RemoteEntity entity, IReadOnlyList<BaseRCPAdvParametersCollection> allCollections)
        {
            var fastMeterOperation = new ReadingsMetersOperation();

            var inputs = NotaMemoryMap.Map.Inputs;

            //Comupte the number of parmaeters received
            int iCount = 0;

            // INPUT METERS
            foreach (var inInput in inputs.GetFields().OfType<NotaArea.InputsArea.Inputs_Area>())
            {
                // The four source slots each get peak, RMS, clip and presence from the same
                // source-selection collection.
                var sourceMeter = new ReadingsMetersOperation.SourceSelectionValue();
                var inputSourceSelection = inInput.FastMeters.FastMeterSourceSelection;

                //First value
                sourceMeter.FirstSource.Values.Peak = allCollections[iCount].GetSingle(inputSourceSelection.FindOffset(inputSourceSelection.ChannelSourceVPeak.InChSource1VPeak));
                sourceMeter.FirstSource.Values.Rms = allCollections[iCount].GetSingle(inputSourceSelection.FindOffset(inputSourceSelection.ChannelSourceVRms.InChSource1VRms));
                sourceMeter.FirstSource.States.Clip = allCollections[iCount].GetBoolean(inputSourceSelection.FindOffset(inputSourceSelection.ChannelClip.InChSource1Clip));
                sourceMeter.FirstSource.States.Presence = allCollections[iCount].GetBoolean(inputSourceSelection.FindOffset(inputSourceSelection.ChannelSignalPresence.InChSource1SignalPresence));

                //Second value
                sourceMeter.SecondSource.Values.Peak = allCollections[iCount].GetSingle(inputSourceSelection.FindOffset(inputSourceSelection.ChannelSourceVPeak.InChSource2VPeak));
                sourceMeter.SecondSource.Values.Rms = allCollections[iCount].GetSingle(inputSourceSelection.FindOffset(inputSourceSelection.ChannelSourceVRms.InChSource2VRms));
                sourceMeter.SecondSource.States.Clip = allCollections[iCount].GetBoolean(inputSourceSelection.FindOffset(inputSourceSelection.ChannelClip.InChSource2Clip));
                sourceMeter.SecondSource.States.Presence = allCollections[iCount].GetBoolean(inputSourceSelection.FindOffset(inputSourceSelection.ChannelSignalPresence.InChSource2SignalPresence));

                //Third value
                sourceMeter.ThirdSource.Values.Peak = allCollections[iCount].GetSingle(inputSourceSelection.FindOffset(inputSourceSelection.ChannelSourceVPeak.InChSource3VPeak));
                sourceMeter.ThirdSource.Values.Rms = allCollections[iCount].GetSingle(inputSourceSelection.FindOffset(inputSourceSelection.ChannelSourceVRms.InChSource3VRms));
                sourceMeter.ThirdSource.States.Clip = allCollections[iCount].GetBoolean(inputSourceSelection.FindOffset(inputSourceSelection.ChannelClip.InChSource3Clip));
                sourceMeter.ThirdSource.States.Presence = allCollections[iCount].GetBoolean(inputSourceSelection.FindOffset(inputSourceSelection.ChannelSignalPresence.InChSource3SignalPresence));

                //Fourth value
                sourceMeter.FourthSource.Values.Peak = allCollections[iCount].GetSingle(inputSourceSelection.FindOffset(inputSourceSelection.ChannelSourceVPeak.InChSource4VPeak));
                sourceMeter.FourthSource.Values.Rms = allCollections[iCount].GetSingle(inputSourceSelection.FindOffset(inputSourceSelection.ChannelSourceVRms.InChSource4VRms));
                sourceMeter.FourthSource.States.Clip = allCollections[iCount].GetBoolean(inputSourceSelection.FindOffset(inputSourceSelection.ChannelClip.InChSource4Clip));
                sourceMeter.FourthSource.States.Presence = allCollections[iCount].GetBoolean(inputSourceSelection.FindOffset(inputSourceSelection.ChannelSignalPresence.InChSource4SignalPresence));

                //Selected Backup
                sourceMeter.SelectedBackup = allCollections[iCount].GetInt32(inputSourceSelection.FindOffset(inputSourceSelection.ChannelBackupSettings.InChSelectedBackup));

                // The selected backup index and the four sources go in as one entry per input, in
                // input order.
                fastMeterOperation.SourceSelection.Add(sourceMeter);

                // The source-selection collection is finished here; the input-matrix collection
                // for the same input comes next.
                iCount++;

                // Only peak and RMS are read from the input-matrix area.
                var inputMatrix = inInput.FastMeters.FastMeterInputMatrix;

                fastMeterOperation.InputMatrix.Add(
                        new ReadingsMetersOperation.InputMatrixValue
                        {
                            Peak = allCollections[iCount].GetSingle(inputMatrix.FindOffset(inputMatrix.VPeakInputMatrix)),
                            Rms = allCollections[iCount].GetSingle(inputMatrix.FindOffset(inputMatrix.VRmsInputMatrix))
                        });

                // The index moves to the next input's source-selection collection, or to the first
                // output area after the last input.
                iCount++;
            }



            // OUTPUT METERS
            foreach (var output in NotaMemoryMap.Map.Outputs.GetFields().OfType<NotaArea.OutputsArea.Outputs_Area>())
            {
                // The first collection of each output holds voltage, current, headroom, presence
                // and clipping values.
                var outputProcess = output.FastMetersOutput.FastMeterWays;
                var processValue = new ReadingsMetersOperation.OutputProcessValue
                {
                    Peak = allCollections[iCount].GetSingle(outputProcess.FindOffset(outputProcess.FastMeterWaysVPeak)),
                    Rms = allCollections[iCount].GetSingle(outputProcess.FindOffset(outputProcess.FastMeterWaysVRms)),
                    IPeak = allCollections[iCount].GetSingle(outputProcess.FindOffset(outputProcess.FastMeterWaysIPeak)),
                    IRms = allCollections[iCount].GetSingle(outputProcess.FindOffset(outputProcess.FastMeterWaysIRms)),
                    Headroom = allCollections[iCount].GetSingle(outputProcess.FindOffset(outputProcess.FastMeterWaysHeadroom)),
                    SignalPresence = allCollections[iCount].GetBoolean(outputProcess.FindOffset(outputProcess.FastMeterWaysSignalPresence)),
                    SignalClipping = allCollections[iCount].GetBoolean(outputProcess.FindOffset(outputProcess.FastMeterWaysSignalClipping))
                };

                // The limiter values come from the next collection, but they are added to the same
                // processValue.
                iCount++;

                //new area for Limiters

                var limiters = output.FastMetersOutput.FastMeterWaysLimiters;
                // The gain reductions for the clip limiter, the peak and RMS voltage limiters, and
                // the total are read from the limiters area.
                processValue.UserGainReductionClipLimiter = allCollections[iCount].GetSingle(limiters.FindOffset(limiters.FastMeterWaysGainReductionClipLimiter));
                processValue.UserGainReductionVoltageLimiterPeak = allCollections[iCount].GetSingle(limiters.FindOffset(limiters.FastMeterWaysGainReductionVoltageLimiterPeak));
                processValue.UserGainReductionVoltageLimiterRms = allCollections[iCount].GetSingle(limiters.FindOffset(limiters.FastMeterWaysGainReductionVoltageLimiterRms));
                processValue.UserGainReductionTotal = allCollections[iCount].GetSingle(limiters.FindOffset(limiters.FastMeterWaysGainReductionTotal));
                // The three dynamic EQ reductions are appended in filter order, so list index 0
                // holds filter 1.
                processValue.DynamicEqFiltersGainReduction.Add(allCollections[iCount].GetSingle(limiters.FindOffset(limiters.FastMeterWaysDynamicEq1GainReduction)));
                processValue.DynamicEqFiltersGainReduction.Add(allCollections[iCount].GetSingle(limiters.FindOffset(limiters.FastMeterWaysDynamicEq2GainReduction)));
                processValue.DynamicEqFiltersGainReduction.Add(allCollections[iCount].GetSingle(limiters.FindOffset(limiters.FastMeterWaysDynamicEq3GainReduction)));

                iCount++;

                // The entry is added only once both collections of the output are decoded.
                fastMeterOperation.OutputProcess.Add(processValue);
            }

            yield return fastMeterOperation;
        }

        /// <summary>
        /// Identifies which locking area the response belongs to from the address of its first
        /// collection, then reports that area's lock type and password.
        /// </summary>
        internal static IEnumerable<Operation> HandleReadLockingAreaResponse(RemoteEntity entity, PBusXOutgoingMessage outgoingMessage, PBusXIncomingMessage incomingMessage)
        {
            var message = (ReadLockingAreaResponse)incomingMessage;

            // An empty response yields a rejection instead of an operation, and the iterator
            // stops.
            if (message.Collections.Count == 0)
            {
                yield return new ReportReject("Invalid response");
                yield break;
            }

            // Matching uses the start address of the first collection only; any further
            // collections are ignored.
            var matchingArea = NotaMemoryMap.GetLockingAreas().FirstOrDefault(x => x.StartAddress == message.Collections[0].Address);
            if (matchingArea is null)
            {
                // An address that is not the start of a known locking area is rejected the same
                // way.
                yield return new ReportReject("No matching locking area found");
                yield break;
            }

            // The Int32 at offset 0 is narrowed to its low byte before it becomes a LockingType,
            // so 258 becomes 2.
            var lockingType = (LockingType)(byte)message.Collections[0].GetInt32(0);
            // The password is read using the password field's size and the value 4. Trailing NUL
            // characters are trimmed, so a padded field gives just the text.
            var passwordString = message.Collections[0].GetString((int)matchingArea.Password.Size, 4).Trim('\0');

            // The lock id comes from the matched area, not from the response.
            yield return new GetLockOperation(matchingArea.LockingId, lockingType, passwordString);
        }

        /// <summary>
        /// Builds a single interface description from the first collection of a network settings
        /// response.
        /// </summary>
        internal static IEnumerable<Operation> HandleReadNetworkSettingsResponse(
            RemoteEntity entity,
            PBusXOutgoingMessage outgoingMessage,
            PBusXIncomingMessage incomingMessage)
        {
            var result = new GetNetworkStatusOperation();

            var response = (ReadNetworkSettingsResponse)incomingMessage;
            var network = NotaMemoryMap.Map.AES67.AES67Readings.NetworkBasic;
            // Only the first collection is read; mode, addresses and MAC are all taken from fields
            // inside it.
            var collection = response.Collections[0];

            // A mode byte of 4 is reported as "static"; every other value is reported as
            // "dynamic".
            var networkMode = network
                .GetByte(collection, network.Mode)
                == 4
                ? "static"
                : "dynamic";

            // The interface name always starts with "eth0:" and ends with the mode, for example
            // "eth0:static".
            var netInterface = new GetNetworkStatusOperation.NetInterface(
                $"eth0:{networkMode}");

            netInterface.Ip = network
                .GetIPAddress(collection, network.IPAddress);

            netInterface.NetMask = network
                .GetIPAddress(collection, network.NetMask);

            netInterface.Gateway = network
                .GetIPAddress(collection, network.Gateway);

            netInterface.MacAddress = network
                .GetPhysicalAddress(collection, network.MACAddress);

            // Exactly one interface is added per response.
            result.Interfaces.Add(netInterface);

            yield return result;
        }



        /// <summary>
        /// The cast happens on the call; decoding waits until the result is enumerated.
        /// </summary>
        internal static IEnumerable<Operation> HandleReadSlowMeters(RemoteEntity entity, PBusXOutgoingMessage outgoingMessage, PBusXIncomingMessage incomingMessage)
        {
            var message = (ReadSlowMeterResponse)incomingMessage;

            return HandleReadSlowMeters(entity, message.Collections);
        }

        /// <summary>
        /// Reads one machine-alarm collection, one temperature collection, then two collections per
        /// input and two per output. With 4 inputs and 4 outputs that is 2 + 8 + 8 = 18
        /// collections.
        /// </summary>
        internal static IEnumerable<Operation> HandleReadSlowMeters(RemoteEntity entity, IReadOnlyList<BaseRCPAdvParametersCollection> allCollections)
        {
            var slowMeterOperation = new ReadingsSlowOperation();

            //Comupte the number of parmaeters received
            int iCount = 0;

            var machine = NotaMemoryMap.Map.MachineAlarms;
            var alarmFlags = allCollections[iCount].GetUInt32(machine.FindOffset(machine.MachineAlarmsFlags));
            // The helper turns the alarm flag word into fields on the operation; it runs before
            // any channel data is read.
            NotaProtocolHelper.HandleMachineAlarms(slowMeterOperation, alarmFlags);

            iCount++;

            // TAS / NTC / CPU
            var errorSelection = NotaMemoryMap.Map.Readings;
            // The TAS, NTC and CPU temperatures are stored as read. The combined value is widened
            // to double.
            slowMeterOperation.Ali.TempTAS = allCollections[iCount].GetSingle(errorSelection.FindOffset(errorSelection.TASTemp));
            slowMeterOperation.Ali.TempNTC = allCollections[iCount].GetSingle(errorSelection.FindOffset(errorSelection.NTCTemp));
            slowMeterOperation.Ali.TempCPU = allCollections[iCount].GetSingle(errorSelection.FindOffset(errorSelection.CPUTemp));
            slowMeterOperation.ArmInfoSlow.TemperatureCombined = (double)allCollections[iCount].GetSingle(errorSelection.FindOffset(errorSelection.CombinedTemp));
            // The cast to int drops the fraction, so 87.9 is stored as 87.
            slowMeterOperation.ArmInfoSlow.TemperaturePercenage = (int)allCollections[iCount].GetSingle(errorSelection.FindOffset(errorSelection.TempPercent));

            iCount++;

            // INPUT METERS
            var ch = 0;
            // ch counts inputs from 0 and is used as the alarm index for each input.
            foreach (var inInput in NotaMemoryMap.Map.Inputs.GetFields().OfType<NotaArea.InputsArea.Inputs_Area>())
            {
                var pilotTones = inInput.SlowMeters.SlowMetersSourceSelectionPilotTone;

                // The first collection of each input gives four RMS readings, then four validity
                // flags, one per source.
                var sourceMeter = new ReadingsSlowOperation.SourceSelectionValue();
                //Input "Measurement"
                sourceMeter.PilotToneDetectActual0 = allCollections[iCount].GetSingle(pilotTones.FindOffset(pilotTones.PilotToneDetectedVrmsCH.PilotToneDetectedVrmsCHSource1));
                sourceMeter.PilotToneDetectActual1 = allCollections[iCount].GetSingle(pilotTones.FindOffset(pilotTones.PilotToneDetectedVrmsCH.PilotToneDetectedVrmsCHSource2));
                sourceMeter.PilotToneDetectActual2 = allCollections[iCount].GetSingle(pilotTones.FindOffset(pilotTones.PilotToneDetectedVrmsCH.PilotToneDetectedVrmsCHSource3));
                sourceMeter.PilotToneDetectActual3 = allCollections[iCount].GetSingle(pilotTones.FindOffset(pilotTones.PilotToneDetectedVrmsCH.PilotToneDetectedVrmsCHSource4));
                //Output "Measurement"
                sourceMeter.PilotToneDetectedActual0 = allCollections[iCount].GetBoolean(pilotTones.FindOffset(pilotTones.PilotToneDetectedValidityCH.PilotToneDetectedValidityCHSource1));
                // Validity flags for sources 2 to 4 come from the same pilot-tone collection, at
                // their own offsets.
                sourceMeter.PilotToneDetectedActual1 = allCollections[iCount].GetBoolean(pilotTones.FindOffset(pilotTones.PilotToneDetectedValidityCH.PilotToneDetectedValidityCHSource2));
                sourceMeter.PilotToneDetectedActual2 = allCollections[iCount].GetBoolean(pilotTones.FindOffset(pilotTones.PilotToneDetectedValidityCH.PilotToneDetectedValidityCHSource3));
                sourceMeter.PilotToneDetectedActual3 = allCollections[iCount].GetBoolean(pilotTones.FindOffset(pilotTones.PilotToneDetectedValidityCH.PilotToneDetectedValidityCHSource4));
                slowMeterOperation.SourceSelection.Add(sourceMeter);


                // The input alarm flags are in the next collection.
                iCount++;

                //Input Alarms
                var inputAlarms = inInput.SlowMeters.SlowMetersInputAlarms;
                var inAlarmFlags = allCollections[iCount].GetUInt32(inputAlarms.FindOffset(inputAlarms.InputAlarmsFlags));

                // Makes sure an entry exists at index ch before the helper writes to it. Because
                // ch grows by one per input and one entry is added whenever Count <= ch, an empty
                // list gains entry 0 for input 0, entry 1 for input 1, and so on.
                if (slowMeterOperation.ChannelAlarmStatuses.Count <= ch)
                {
                    // This can happen when a channel is broken down in multiple accelerators
                    slowMeterOperation.ChannelAlarmStatuses.Add(new ReadingsSlowOperation.ChannelAlarmStatus());
                }

                // The helper records this input's alarm flags at index ch.
                NotaProtocolHelper.HandleInputAlarms(slowMeterOperation, ch, inAlarmFlags);

                iCount++;

                ch++;
            }

            // OUTPUT METERS
            var ot = 0;
            // ot restarts at 0, so output 0 uses the same ChannelAlarmStatuses entry as input 0,
            // and new entries are added only past the number of inputs.
            foreach (var output in NotaMemoryMap.Map.Outputs.GetFields().OfType<NotaArea.OutputsArea.Outputs_Area>())
            {
                // The first collection of each output holds the pilot-tone RMS and impedance
                // readings with their detected and validity flags.
                var waysPilotTone = output.SlowMetersOutput.SlowMeterWaysPilotTone;

                // Output "meter"
                slowMeterOperation.OutputProcess.Add(new ReadingsSlowOperation.OutputProcessValue()
                {
                    PilotToneDetectionRms = (double)allCollections[iCount].GetSingle(waysPilotTone.FindOffset(waysPilotTone.DetectionWays)),
                    PilotToneDetectionImpedanceRms = (double)allCollections[iCount].GetSingle(waysPilotTone.FindOffset(waysPilotTone.DetectionImpedanceWays)),
                    PilotToneDetectedRms = allCollections[iCount].GetBoolean(waysPilotTone.FindOffset(waysPilotTone.DetectedRmsWays)),
                    PilotToneDetectedImpedanceRms = allCollections[iCount].GetBoolean(waysPilotTone.FindOffset(waysPilotTone.DetectedImpedanceWays)),
                    PilotToneDetectionRmsIsValid = allCollections[iCount].GetBoolean(waysPilotTone.FindOffset(waysPilotTone.DetectionRmsIsValidWays)),
                    PilotToneDetectionImpedanceRmsIsValid = allCollections[iCount].GetBoolean(waysPilotTone.FindOffset(waysPilotTone.DetectionImpedanceRmsIsValidWays)),
                });

                // The output alarm flags are in the next collection.
                iCount++;


                //output alarms
                var outputAlarms = output.SlowMetersOutput.SlowMetersOutputAlarms;
                var outAlarmFlags = allCollections[iCount].GetUInt32(outputAlarms.FindOffset(outputAlarms.OutputAlarmsFlags));

                // Same guard as for inputs: an entry is added only when the list is not yet long
                // enough to hold index ot.
                if (slowMeterOperation.ChannelAlarmStatuses.Count <= ot)
                {
                    // This can happen when a channel is broken down in multiple accelerators
                    slowMeterOperation.ChannelAlarmStatuses.Add(new ReadingsSlowOperation.ChannelAlarmStatus());
                }

                // The helper records this output's alarm flags at index ot, in the entry that
                // input number ot also used.
                NotaProtocolHelper.HandleOutputAlarms(slowMeterOperation, ot, outAlarmFlags);

                iCount++;

                ot++;
            }
            // The one operation holds the machine alarms, the temperatures and all the per-channel
            // data.
            yield return slowMeterOperation;
        }
    }
}
