/*
 * Turns decoded device responses into operations and splits raw receive buffers into checked
 * frames for this protocol handler. Each update handler casts the incoming message to its concrete
 * response type and yields operations built from its fields. Most yield exactly one; the
 * float-array handler picks one of four operations by destination id, or yields none. Slice scans
 * a byte range for frames that open with byte 2 and close with byte 3, then checks each frame's
 * header and CRC before returning it as a handleable entry. The discovery and probe methods build
 * DiscoveryInfoRequest messages that differ only in their tag.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4.ParameterClasses;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Common.Operations.LoadImpedance;
using DalroVio.Audio.Network.Protocols.RCP;
using DalroVio.Audio.Protocols.DSP4.Messages.Incoming.CRC;
using DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Debug;
using DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read;
using DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Group;
using DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Input;
using DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Locking;
using DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.LitemodSoa;
using DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Output;
using DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Output.Channel;
using DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Output.Channel.Limiter;
using DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.CustomerSpare;
using DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.PreOutput;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read;
using DalroVio.Entities;
using DalroVio.Mathematics;
using DalroVio.Network;
using DalroVio.Network.Abstraction;
using DalroVio.Network.Messages;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Protocols.DSP4
{
    public partial class ProtocolHandler : IProtocolHandler
    {
        #region Update Handlers
        /// <summary>
        /// The handlers are C# iterators, so the cast below runs only when the caller first
        /// enumerates the result, not when the handler is called. If the message has another type,
        /// the cast throws InvalidCastException at that point. Here the response's preset, mute and
        /// polarity go into one pre-output EQ operation.
        /// </summary>
        private static IEnumerable<Operation> HandleUpdatePreOutEqMuteAndPolarity(RemoteEntity entity,
            OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            var theMessage = (PreOutEqMuteAndPolarityResponse)incomingMessage;
            yield return new Common.DSP4.Operations.Output.UpdatePreOutEqMuteAndPolarity(
                presetNumber: theMessage.Preset,
                mute: theMessage.Mute,
                polarity: theMessage.Polarity);
        }

        /// <summary>
        /// The destination id selects the target array. For example, id 2 yields only
        /// UpdatePhaseArray, with the values as phases. Ids 0 to 3 are tested one after another but
        /// are mutually exclusive, so at most one operation comes out. Any other id yields an empty
        /// sequence without an error.
        /// </summary>
        private static IEnumerable<Operation> HandleUpdateFloatArrayValues(RemoteEntity entity, OutgoingMessage outgoingMessage,
            IncomingMessage incomingMessage)
        {
            var theMessage = (FloatArrayResponse)incomingMessage;
            if (theMessage.DestinationId == 0)
            {
                // Each branch converts the raw channel field with AsChannel and passes Values on
                // unchanged.
                yield return new UpdateFrequencyArray(
                    channel: theMessage.Channel.AsChannel(),
                    frequency: theMessage.Values);
            }

            if (theMessage.DestinationId == 1)
            {
                yield return new UpdateModuleArray(
                    channel: theMessage.Channel.AsChannel(),
                    module: theMessage.Values);
            }

            if (theMessage.DestinationId == 2)
            {
                yield return new UpdatePhaseArray(
                    channel: theMessage.Channel.AsChannel(),
                    phases: theMessage.Values);
            }

            if (theMessage.DestinationId == 3)
            {
                yield return new UpdateVarianceArray(
                    channel: theMessage.Channel.AsChannel(),
                    variances: theMessage.Values);
            }
        }

        /// <summary>
        /// This pre-output variant passes a null channel because the response has no channel.
        /// HandleUpdateCustomFilterTapsPortion builds the same operation type but with a real
        /// channel.
        /// </summary>
        private static IEnumerable<Operation> HandleUpdatePreOutEqCustomFilterTapsPortion(RemoteEntity entity,
            OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            var theMessage = (PreOutEqCustomFilterTapsPortionResponse)incomingMessage;
            yield return new Common.DSP4.Operations.Output.Channel.UpdateCustomFilterTapsPortion(
                presetNumber: theMessage.Preset,
                channel: null,
                portionNumber: theMessage.PortionNumber,
                taps: theMessage.Taps
                );
        }

        /// <summary>
        /// Reports whether a channel's custom filter is enabled, and its taps count, for one
        /// preset. The taps themselves arrive separately through the taps-portion handlers, keyed
        /// by portion number.
        /// </summary>
        private static IEnumerable<Operation> HandleUpdateCustomFilterParameters(RemoteEntity entity,
            OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            var theMessage = (CustomFilterParametersResponse)incomingMessage;
            yield return new Common.DSP4.Operations.Output.Channel.UpdateCustomFilterParameters(
                presetNumber: theMessage.Preset,
                channel: theMessage.Channel,
                isEnabled: theMessage.IsEnabled,
                tapsCount: theMessage.TapsCount
                );
        }

        /// <summary>
        /// Carries one numbered portion of a channel's custom filter taps. Rebuilding the full tap
        /// set from its portions is left to the consumer of the operation.
        /// </summary>
        private static IEnumerable<Operation> HandleUpdateCustomFilterTapsPortion(RemoteEntity entity,
            OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            var theMessage = (CustomFilterTapsPortionResponse)incomingMessage;
            yield return new Common.DSP4.Operations.Output.Channel.UpdateCustomFilterTapsPortion(
                presetNumber: theMessage.Preset,
                channel: theMessage.Channel,
                portionNumber: theMessage.PortionNumber,
                taps: theMessage.Taps
            );
        }

        /// <summary>
        /// Layer modes are always reported against the Global channel identifier, whatever channel
        /// the request concerned.
        /// </summary>
        private static IEnumerable<Operation> HandleUpdateLayerModes(RemoteEntity entity, OutgoingMessage outgoingMessage,
            IncomingMessage incomingMessage)
        {
            var theMessage = (LayerModesResponse)incomingMessage;
            yield return new Common.Operations.InputEqualizer.UpdateLayersModes(
                channel: DSPChannelIdentifier.Global,
                theMessage.Modes);
        }

        /// <summary>
        /// Maps the input EQ filter response to the Global channel. All six A/B frequency, slope
        /// and gain values are explicitly converted to float, so any extra precision in the
        /// response fields is lost.
        /// </summary>
        private static IEnumerable<Operation> HandleUpdateInputFilter(RemoteEntity entity, OutgoingMessage outgoingMessage,
            IncomingMessage incomingMessage)
        {
            var theMessage = (FilterResponse)incomingMessage;
            yield return new Common.Operations.InputEqualizer.UpdateFilter(
                channel: DSPChannelIdentifier.Global,
                filterNumber: theMessage.Id,
                type: theMessage.Type,
                layer: theMessage.Layer,
                isActive: theMessage.IsActive,
                enabled: theMessage.Enable,
                frequencyA: (float)theMessage.FrequencyA,
                slopeA: (float)theMessage.SlopeA,
                gainA: (float)theMessage.GainA,
                frequencyB: (float)theMessage.FrequencyB,
                slopeB: (float)theMessage.SlopeB,
                gainB: (float)theMessage.GainB
            );
        }

        /// <summary>
        /// Wraps the device's currently playing input channel in a single operation.
        /// </summary>
        private static IEnumerable<Operation> HandleUpdateInputPlaying(RemoteEntity entity, OutgoingMessage outgoingMessage,
            IncomingMessage incomingMessage)
        {
            var theMessage = (InputPlayingResponse)incomingMessage;
            yield return new Common.DSP4.Operations.UpdateInputPlaying(
                currentInputChannel: theMessage.CurrentInputPlaying
            );
        }

        /// <summary>
        /// Forwards the user memory area from the preset list response unchanged.
        /// </summary>
        private static IEnumerable<Operation> HandleUpdatePresetList(RemoteEntity entity, OutgoingMessage outgoingMessage,
            IncomingMessage incomingMessage)
        {
            var theMessage = (PresetListResponse)incomingMessage;
            yield return new Common.DSP4.Operations.UpdatePresetList(
                userMemoryArea: theMessage.UserMemoryArea
            );
        }

        /// <summary>
        /// Builds an UpdateSpecificPreset from the used flag, name and number of one preset.
        /// </summary>
        private static IEnumerable<Operation> HandleUpdateSpecificPreset(RemoteEntity entity, OutgoingMessage outgoingMessage,
            IncomingMessage incomingMessage)
        {
            var theMessage = (SpecificPresetResponse)incomingMessage;
            yield return new Common.DSP4.Operations.UpdateSpecificPreset(
                used: theMessage.PresetUsed,
                presetName: theMessage.PresetName,
                presetNumber: theMessage.PresetNumber
            );
        }

        /// <summary>
        /// Casts to the same response type and yields the same operation as
        /// HandleUpdateSpecificPreset. Replies to a set request and to a get request therefore
        /// update the preset in the same way.
        /// </summary>
        private static IEnumerable<Operation> HandleUpdateSetSpecificPreset(RemoteEntity entity,
            OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            var theMessage = (SpecificPresetResponse)incomingMessage;
            yield return new Common.DSP4.Operations.UpdateSpecificPreset(
                used: theMessage.PresetUsed,
                presetName: theMessage.PresetName,
                presetNumber: theMessage.PresetNumber
            );
        }

        /// <summary>
        /// Copies every group structure field, including guid, name and advanced type, into a
        /// single operation.
        /// </summary>
        private static IEnumerable<Operation> HandleUpdateGetGroupStruct(RemoteEntity entity, OutgoingMessage outgoingMessage,
            IncomingMessage incomingMessage)
        {
            var theMessage = (GetGroupStructResponse)incomingMessage;
            yield return new Common.DSP4.Operations.UpdateGetGroupStruct(
                enable: theMessage.Enable,
                groupId: theMessage.GroupId,
                gain1: theMessage.Gain1,
                gain2: theMessage.Gain2,
                delay: theMessage.Delay,
                mute: theMessage.Mute,
                guid: theMessage.Guid,
                name: theMessage.Name,
                typeAdvanced: theMessage.TypeAdvanced
            );
        }

        /// <summary>
        /// Passes the pre-output parametric filter fields through without any conversion. This
        /// differs from the input filter handler, which converts its values to float.
        /// </summary>
        private static IEnumerable<Operation> HandleGetPreOutputParametricFilters(RemoteEntity entity,
            OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            var theMessage = (PreOutputParametricFilterResponse)incomingMessage;
            yield return new Common.DSP4.Operations.PreOutput.UpdatePreOutputParametricFilters(
                isEnabled: theMessage.IsEnabled,
                frequency: theMessage.Frequency,
                gain: theMessage.Gain,
                q: theMessage.Q,
                slope: theMessage.Slope,
                type: theMessage.Type
            );
        }

        /// <summary>
        /// Puts the peak limiter settings (max out, attack, decay) and the power limiter settings
        /// (max out, attack, release) in one operation, along with the mode and the two extra
        /// enable flags.
        /// </summary>
        private static IEnumerable<Operation> HandleGetLimiter(RemoteEntity entity, OutgoingMessage outgoingMessage,
            IncomingMessage incomingMessage)
        {
            var theMessage = (GetLimiterResponse)incomingMessage;
            yield return new Common.DSP4.Operations.Output.Channel.Limiter.UpdateLimiter(
                channel: theMessage.Channel,
                peakIsEnabled: theMessage.PeakIsEnabled,
                peakMaxOut: theMessage.PeakMaxOut,
                peakAttackTime: theMessage.PeakAttackTime,
                peakDecayTime: theMessage.PeakDecayTime,
                powerIsEnabled: theMessage.PowerIsEnabled,
                powerMaxOut: theMessage.PowerMaxOut,
                powerAttackTime: theMessage.PowerAttackTime,
                powerReleaseTime: theMessage.PowerReleaseTime,
                garsaLinEnable: theMessage.GarsaLinEnable,
                powerCrossLimiterEnable: theMessage.PowerCrossLimiterEnable,
                mode: theMessage.Mode
            );
        }

        /// <summary>
        /// Same field mapping and float conversion as HandleUpdateInputFilter, including the Global
        /// channel, but it produces the group filter operation type.
        /// </summary>
        private static IEnumerable<Operation> HandleGetUpdateDSP4GroupFilter(RemoteEntity entity,
            OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            var theMessage = (GetDSP4GroupFilterResponse)incomingMessage;
            yield return new Common.DSP4.Operations.UpdateGetDSP4GroupFilter(
                channel: DSPChannelIdentifier.Global,
                filterNumber: theMessage.Id,
                type: theMessage.Type,
                layer: theMessage.Layer,
                isActive: theMessage.IsActive,
                enabled: theMessage.Enable,
                frequencyA: (float)theMessage.FrequencyA,
                slopeA: (float)theMessage.SlopeA,
                gainA: (float)theMessage.GainA,
                frequencyB: (float)theMessage.FrequencyB,
                slopeB: (float)theMessage.SlopeB,
                gainB: (float)theMessage.GainB
            );
        }

        /// <summary>
        /// Unlike the single group filter handler, this one carries a portion number and passes the
        /// A/B values without conversion.
        /// </summary>
        private static IEnumerable<Operation> HandleGroupFiltersResponse(RemoteEntity entity,
            OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            var theMessage = (GroupFiltersResponse)incomingMessage;
            yield return new Common.DSP4.Operations.Group.UpdateGroupFilters(
                portion: theMessage.Portion,
                enable: theMessage.Enable,
                id: theMessage.Id,
                isActive: theMessage.IsActive,
                type: theMessage.Type,
                layer: theMessage.Layer,
                frequencyA: theMessage.FrequencyA,
                frequencyB: theMessage.FrequencyB,
                gainA: theMessage.GainA,
                gainB: theMessage.GainB,
                slopeA: theMessage.SlopeA,
                slopeB: theMessage.SlopeB
            );
        }

        /// <summary>
        /// Hands the raw preset area data to the operation as it is.
        /// </summary>
        private static IEnumerable<Operation> HandleUpdatePresetArea(RemoteEntity entity, OutgoingMessage outgoingMessage,
            IncomingMessage incomingMessage)
        {
            var theMessage = (GetPresetAreaResponse)incomingMessage;
            yield return new Common.DSP4.Operations.UpdatePresetArea(presetData: theMessage.PresetAreaData);
        }

        /// <summary>
        /// Passes the whole response object to the operation instead of selected fields. The
        /// locking handlers below do the same.
        /// </summary>
        private static IEnumerable<Operation> HandleUpdateUserSpareAreaPresetCrc(RemoteEntity entity,
            OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            var theMessage = (UserSpareAreaPresetCrcResponse)incomingMessage;
            yield return new Common.DSP4.Operations.UpdateUserSpareAreaPresetCrc(
                theMessage
            );
        }

        private static IEnumerable<Operation> HandleUserAreaPresetHeader(RemoteEntity entity, OutgoingMessage outgoingMessage,
            IncomingMessage incomingMessage)
        {
            var theMessage = (UserAreaPresetHeaderResponse)incomingMessage;
            yield return new Common.DSP4.Operations.UpdateUserAreaPresetHeader(header: theMessage.Header);
        }

        private static IEnumerable<Operation> HandleSourceLocking(RemoteEntity entity, OutgoingMessage outgoingMessage,
            IncomingMessage incomingMessage)
        {
            var theMessage = (GetSourceLockingResponse)incomingMessage;
            yield return new Common.DSP4.Operations.Locking.UpdateSourceLocking(
                theMessage
            );
        }

        private static IEnumerable<Operation> HandleOutputEqLocking(RemoteEntity entity, OutgoingMessage outgoingMessage,
            IncomingMessage incomingMessage)
        {
            var theMessage = (GetOutputEqLockingResponse)incomingMessage;
            yield return new Common.DSP4.Operations.Locking.UpdateOutputEqLocking(
                theMessage
            );
        }

        /// <summary>
        /// The response's four channel Visibility properties fill the matching channelNLocking
        /// parameters, and the lock code goes into channelLockerCode.
        /// </summary>
        private static IEnumerable<Operation> HandleGetChannelLockingResponse(RemoteEntity entity,
            OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            var theMessage = (GetChannelLockingResponse)incomingMessage;
            yield return new Common.DSP4.Operations.Locking.UpdateChannelLocking(
                channel1Locking: theMessage.Channel1Visibility,
                channel2Locking: theMessage.Channel2Visibility,
                channel3Locking: theMessage.Channel3Visibility,
                channel4Locking: theMessage.Channel4Visibility,
                channelLockerCode: theMessage.ChannelLockCode
            );
        }

        private static IEnumerable<Operation> HandleGetNameResponse(RemoteEntity entity, OutgoingMessage outgoingMessage,
            IncomingMessage incomingMessage)
        {
            var theMessage = (GetNameResponse)incomingMessage;
            yield return new Common.DSP4.Operations.UpdateName(name: theMessage.Name);
        }

        /// <summary>
        /// Debug and customer spare area responses are passed on as opaque data.
        /// </summary>
        private static IEnumerable<Operation> HandleDebugCommandResponse(RemoteEntity entity, OutgoingMessage outgoingMessage,
            IncomingMessage incomingMessage)
        {
            var theMessage = (DebugCommandResponse)incomingMessage;
            yield return new Common.DSP4.Operations.Debug.UpdateDebugCommand(data: theMessage.Data);
        }

        private static IEnumerable<Operation> HandleCustomerSpareAreaResponse(RemoteEntity entity,
            OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            var theMessage = (CustomerSpareAreaResponse)incomingMessage;
            yield return new Common.DSP4.Operations.CustomerSpare.UpdateCustomerSpareArea(data: theMessage.Data);
        }

        private static IEnumerable<Operation> HandleUpdateSerial(RemoteEntity entity, OutgoingMessage outgoingMessage,
            IncomingMessage incomingMessage)
        {
            var theMessage = (SerialResponse)incomingMessage;
            yield return new Common.DSP4.Operations.UpdateSerial(serialNumber: theMessage.SerialNumber);
        }

        /// <summary>
        /// The three axis readings go into one operation, with no scaling applied here.
        /// </summary>
        private static IEnumerable<Operation> HandleUpdateAccelerometerData(RemoteEntity entity, OutgoingMessage outgoingMessage,
            IncomingMessage incomingMessage)
        {
            var theMessage = (AccelerometerDataResponse)incomingMessage;
            yield return new Common.DSP4.Operations.UpdateAccelerometerData(
                xAxisAccelerometers: theMessage.XAxisAccelerometers,
                yAxisAccelerometers: theMessage.YAxisAccelerometers,
                zAxisAccelerometers: theMessage.ZAxisAccelerometers);
        }

        /// <summary>
        /// The LitemodSoa handlers are instance methods, unlike the static handlers above. Each one
        /// forwards a single Value or Enable field into its own Get…Operation type.
        /// </summary>
        private IEnumerable<Operation> HandleHiFreqLimitLitemodSoaResponse(RemoteEntity entity, OutgoingMessage outgoingmessage,
            IncomingMessage incomingMessage)
        {
            var theMessage = (HiFreqLimitLitemodSoaResponse)incomingMessage;
            yield return new Common.DSP4.Operations.LitemodSoa.GetLitemodSoaHiFreqLimiterThOperation(
                value: theMessage.Value
            );
        }

        private IEnumerable<Operation> HandleCurrentLimitThLitemodSoaResponse(RemoteEntity entity, OutgoingMessage outgoingmessage,
            IncomingMessage incomingMessage)
        {
            var theMessage = (CurrentLimitThLitemodSoaResponse)incomingMessage;
            yield return new Common.DSP4.Operations.LitemodSoa.GetLitemodSoaCurrentLimiterThOperation(value: theMessage.Value);
        }

        private IEnumerable<Operation> HandleClipThLitemodSoaResponse(RemoteEntity entity, OutgoingMessage outgoingmessage,
            IncomingMessage incomingMessage)
        {
            var theMessage = (ClipThLitemodSoaResponse)incomingMessage;
            yield return new Common.DSP4.Operations.LitemodSoa.GetLitemodSoaClipLimiterThOperation(value: theMessage.Value);
        }

        private IEnumerable<Operation> HandleTmaxLitemodSoaResponse(RemoteEntity entity, OutgoingMessage outgoingmessage,
            IncomingMessage incomingMessage)
        {
            var theMessage = (TmaxLitemodSoaResponse)incomingMessage;
            yield return new Common.DSP4.Operations.LitemodSoa.GetLitemodSoaTempLimiterMaxOperation(value: theMessage.Value);
        }

        private IEnumerable<Operation> HandleTlimitLitemodSoaResponse(RemoteEntity entity, OutgoingMessage outgoingmessage,
            IncomingMessage incomingMessage)
        {
            var theMessage = (TlimitLitemodSoaResponse)incomingMessage;
            yield return new Common.DSP4.Operations.LitemodSoa.GetLitemodSoaTempLimiterLimitOperation(value: theMessage.Value);
        }

        private IEnumerable<Operation> HandleEnableLitemodSoaResponse(RemoteEntity entity, OutgoingMessage outgoingmessage,
            IncomingMessage incomingMessage)
        {
            var theMessage = (EnableLitemodSoaResponse)incomingMessage;
            yield return new Common.DSP4.Operations.LitemodSoa.GetLitemodSoaEnableOperation(enable: theMessage.Enable);
        }

        #endregion Update Handlers

        #region Handle Messages
        /// <summary>
        /// Returns null, not an empty array, when fewer than 12 bytes are offered. Callers must
        /// handle both results. A frame that has a start byte but no closing byte before the end of
        /// the range is not returned. The method does not report how many bytes it consumed.
        /// </summary>
        public HandleableEntry[] Slice(Link link, byte[] buffer, int offset, int count)
        {
            //for minimum message length 12
            if (count < 12)
                return null;

            // Holds the frames that pass both checks, in the order they appear in the buffer.
            var framesList = new List<HandleableEntry>();
            int end = offset + count;

            // -1 means no frame is open. A byte 3 seen in this state is skipped.
            int start = -1;
            for (int o = offset; o < end; o++)
            {
                switch (buffer[o])
                {
                    // A second byte 2 before any byte 3 replaces the start. The frame then runs
                    // from the latest opening byte.
                    case 2:
                        start = o;
                        break;
                    case 3:
                        int etx = o;
                        if (start != -1)
                        {
                            // The length includes both markers. For example, a start at index 10
                            // and a close at index 25 give 16, and the header is copied from
                            // indices 11 to 15.
                            int framelength = (etx - start) + 1;

                            //check if we can read header
                            var header = new byte[5];
                            // Math.Min keeps the copy inside the frame when it is shorter than six
                            // bytes. Any header bytes left unfilled stay zero.
                            for (int i = 0; i < Math.Min(5, framelength - 1); i++)
                            {
                                header[i] = buffer[start + 1 + i];
                            }

                            // Frames shorter than 12 bytes, or whose first five bytes are not
                            // accepted as DSP4 series data, are dropped without any trace.
                            if (framelength >= 12 && Audio.Network.Protocols.RCP.Utilities.IsDSP4SeriesData(header, 0, 5))
                            {
                                // The unescaped payload drops both markers. Its last two bytes are
                                // the frame's CRC.
                                byte[] data = Audio.Network.Protocols.RCP.Utilities.GetUnescapedBuffer(buffer, start + 1, framelength - 2);
                                // The CRC is computed from seed 0 over every unescaped byte except
                                // the trailing two.
                                ushort crcOnComputed = CRC16.Compute(0, data, 0, data.Length - 2);
                                // BitConverter reads the stored CRC in the platform's byte order.
                                ushort crcOnFrame = BitConverter.ToUInt16(data, data.Length - 2);
                                // A CRC mismatch drops the frame. The stored entry refers to the
                                // original escaped buffer, with the start and length including
                                // both markers.
                                if (crcOnComputed == crcOnFrame)
                                    framesList.Add(new HandleableEntry(this, buffer, start, framelength));
                            }

                            // Resetting start means the bytes between this close and the next byte
                            // 2 are ignored.
                            start = -1;
                        }

                        break;
                }
            }

            return framesList.ToArray();
        }


        /// <summary>
        /// Builds one broadcast discovery request. Its tag is the first Next() value of a Random
        /// seeded with the current millisecond, 0 to 999, so the tag is a non-negative int.
        /// </summary>
        public OutgoingMessage[] GetDiscoveryMessages(ProtocolManager protocolManager, LinkManager linkManager)
        {
            var random = new Random(DateTime.Now.Millisecond);
            return new OutgoingMessage[]
            {
                new DiscoveryInfoRequest(
                    tag32: random.Next()
                )
            };
        }

        /// <summary>
        /// Returns null when Supports rejects the manager. Otherwise it returns a request with tag
        /// 0, unlike the random tags used for broadcast discovery and probing.
        /// </summary>
        public OutgoingMessage GetDiscoveryMessage(RemoteEntity entity, LinkManager manager)
        {
            if (!Supports(manager))
                return null;
            return new DiscoveryInfoRequest(
                tag32: 0
            );
        }

        /// <summary>
        /// Builds a request in the same way as GetDiscoveryMessages, with a time-seeded random tag.
        /// There is no Supports check here, so a request is always returned.
        /// </summary>
        public OutgoingMessage GetProbeMessage(RemoteEntity entity, LinkManager manager)
        {
            return new DiscoveryInfoRequest(
                tag32: new Random(DateTime.Now.Millisecond).Next()
            );
        }
        #endregion
    }
}
