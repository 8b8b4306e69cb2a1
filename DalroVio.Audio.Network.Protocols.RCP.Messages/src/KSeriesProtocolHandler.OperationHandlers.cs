/*
 * Turns decoded K-series RCP responses into Operation objects that describe state changes or
 * results for a remote entity. Each handler receives the entity, the outgoing request that
 * prompted the reply and the incoming reply, casts the messages to their concrete types and yields
 * operations lazily. Most handlers yield a single operation. Generic RCP replies are paired
 * collection by collection with the request and routed to write, read, erase or CRC processing.
 * CRC replies are sorted by address range into channel, filter, user memory, custom filter tap or
 * parameter CRC updates.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common.Operations.CustomFilter;
using DalroVio.Audio.Common.Operations.IEC60849;
using DalroVio.Audio.Common.Operations.InputEqualizer;
using DalroVio.Audio.Common.Operations.KAESOP;
using DalroVio.Audio.Common.Operations.KDSP;
using DalroVio.Audio.Common.Operations.KFRONT;
using DalroVio.Audio.Common.Operations.UserMemoryManagement;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Incoming.KSeries;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Incoming.KSeries.KAESOP;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Incoming.KSeries.KDSP;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Incoming.KSeries.KFRONT;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries.KFRONT;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Network;
using DalroVio.Network.Messages;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Network.Protocols.RCP
{
    public sealed partial class KSeriesProtocolHandler : IProtocolHandler
    {
        /// <summary>
        /// Yields one UpdateRecordedEvent when RCEvent.ExtractData accepts the event's type code,
        /// and nothing otherwise. Because this is an iterator, the cast below runs only when the
        /// result is enumerated, so a wrong message type throws InvalidCastException then, not when
        /// the handler is called.
        /// </summary>
        private static IEnumerable<Operation> UpdateEventOperationHandler(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage message)
        {
            var responseMessage = (GetEventResponse)message;
            var device = responseMessage.Event;

            if (RCEvent.ExtractData(device.Type, out var eventType, out var outputId))
            {
                // The type code did not carry an output id, so the event's own Channel is used
                // instead before outputId.Value is read.
                if (outputId == null)
                    outputId = device.Channel;

                yield return new UpdateRecordedEvent(
                    device.NextId,
                    device.Time,
                    outputId.Value,
                    eventType
                );
            }
        }

        /// <summary>
        /// Builds an AdvancedVoltagesStatus from raw readings, adjusting sign and scale per field.
        /// </summary>
        private static IEnumerable<Operation> UpdateVoltagesOperationHandler(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage message)
        {
            var responseMessage = (GetVoltagesStatusResponse)message;

            var positiveBuses = new double[responseMessage.PositiveBusVoltages.Count];

            // Copies the positive bus readings into a double array without changing them.
            for (int i = 0; i < positiveBuses.Length; i++)
                positiveBuses[i] = responseMessage.PositiveBusVoltages[i];

            var negativeBuses = new double[responseMessage.NegativeBusVoltages.Count];

            // Negative bus readings are negated, so a raw 48 is stored as -48.
            for (int i = 0; i < negativeBuses.Length; i++)
                negativeBuses[i] = -responseMessage.NegativeBusVoltages[i];

            // Auxiliary, 5 V auxiliary and external readings are scaled by 0.1, so a raw 150
            // becomes 15.0. The negative auxiliary is also negated and becomes -15.0. Mains
            // voltage and current pass through unscaled.
            var status = new AdvancedVoltagesStatus(
                responseMessage.PositiveAuxiliaryVoltage * 0.1,
                -responseMessage.NegativeAuxiliaryVoltage * 0.1,
                responseMessage.Auxiliary5Voltages * 0.1,
                responseMessage.MainsVoltage,
                responseMessage.MainsCurrent,
                responseMessage.ExternalVoltage * 0.1,
                positiveBuses,
                negativeBuses,
                responseMessage.IsClockOk,
                responseMessage.IsVAuxOk,
                responseMessage.IsIGBTOk,
                responseMessage.IsBoostOk
            );

            yield return new UpdateVoltages(status);
        }

        /// <summary>
        /// Chooses the operation from the runtime type of Parameters. A collection that is neither
        /// common nor channel parameters yields nothing.
        /// </summary>
        private static IEnumerable<Operation> UpdateKDSPStatusOperationHandler(RemoteEntity entity, OutgoingMessage incomingMessage, IncomingMessage message)
        {
            var response = (Messages.Incoming.KSeries.KDSP.GetParametersCommandResponse)message;

            if (response.Parameters is CommonParametersCollection commonParametersCollection)
            {
                yield return new UpdateCommonStatus(commonParametersCollection);
            }
            else if (response.Parameters is ChannelParametersCollection channelParametersCollection)
            {
                yield return new UpdateChannelStatus(channelParametersCollection);
            }
        }

        /// <summary>
        /// Passes the nickname and its visibility flag straight through.
        /// </summary>
        private static IEnumerable<Operation> UpdateNameOperationHandler(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage message)
        {
            var response = (GetNickameSubcommandResponse)message;

            yield return new UpdateName(response.Nickname, response.IsShown);
        }

        /// <summary>
        /// ToList copies the preset ids into a list when the iterator runs.
        /// </summary>
        private static IEnumerable<Operation> UpdatePresetListOperationHandler(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage message)
        {
            var response = (GetPresetsListSubcommandResponse)message;

            yield return new UpdateAvailablePreset(response.PresetIds.ToList());
        }

        /// <summary>
        /// The reply does not identify which preset it names, so the index comes from the request.
        /// outgoingMessage must be the GetPresetNameSubcommandRequest that produced this reply.
        /// </summary>
        private static IEnumerable<Operation> UpdatePresetNameOperationHandler(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage message)
        {
            var response = (GetPresetNameSubcommandResponse)message;
            var request = (GetPresetNameSubcommandRequest)outgoingMessage;

            yield return new UpdatePresetName(request.Index, response.PresetName, response.IsCurrentPresetModified);
        }

        /// <summary>
        /// Wraps the reported KAESOP status unchanged.
        /// </summary>
        private static IEnumerable<Operation> UpdateKAESOPStatusOperationHandler(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage message)
        {
            var response = (GetStatusSubcommandResponse)message;

            yield return new Audio.Common.Operations.KAESOP.UpdateStatus(response.Status);
        }

        /// <summary>
        /// Reports the lock state together with the size of the locked section.
        /// </summary>
        private static IEnumerable<Operation> GetLockStatusKFRONTOperationHandler(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage message)
        {
            var response = (GetLockStatusSubcommandResponse)message;

            yield return new GetLockStatus(response.LockState, response.LockedSectionSize);
        }

        /// <summary>
        /// Wraps the KAESOP parameters unchanged.
        /// </summary>
        private static IEnumerable<Operation> UpdateKAESOPParametersOperationHandler(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage message)
        {
            var response = (Messages.Incoming.KSeries.KAESOP.GetParametersCommandResponse)message;

            yield return new Audio.Common.Operations.KAESOP.UpdateParameters(response.Parameters);
        }

        /// <summary>
        /// Matches a generic RCP reply against the request that produced it and yields the
        /// operations for each matched pair of collections.
        /// </summary>
        private static IEnumerable<Operation> GenericRPCOperationHandler(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage message)
        {
            // The request uses 'as', so a different request type leads to an empty result. The
            // reply uses a cast, which throws on a wrong type.
            var request = outgoingMessage as GenericRCPRequest;
            var response = (GenericRPCResponse)message;

            // Collections are paired by position, so both lists must be non-empty and of equal
            // length. If they are not, nothing is yielded.
            if (request != null && response.Collections.Count > 0 && response.Collections.Count == request.Collections.Count)
            {
                for (int i = 0; i < response.Collections.Count; i++)
                {
                    var responseCollection = response.Collections[i];
                    var requestCollection = request.Collections[i];

                    // Both items of a pair must have exactly the same runtime type. Mismatched
                    // pairs and unrecognised collection types are skipped without any operation.
                    if (responseCollection.GetType().Equals(requestCollection.GetType()))
                    {
                        if (responseCollection is RCPWriteParametersCollection)
                        {
                            foreach (var op in ProcessWriteParametersCollection((RCPWriteParametersCollection)requestCollection, (RCPWriteParametersCollection)responseCollection))
                                yield return op;
                        }
                        else if (responseCollection is RCPReadParametersCollection)
                        {
                            // Debug handling applies only when both the request and the reply are
                            // flagged as debug.
                            foreach (var op in ProcessReadParametersCollection((RCPReadParametersCollection)requestCollection, (RCPReadParametersCollection)responseCollection, response.IsDebug && request.IsDebug))
                                yield return op;
                        }
                        else if (responseCollection is RCPEraseParametersCollection)
                        {
                            foreach (var op in ProcessEraseParametersCollection((RCPEraseParametersCollection)requestCollection, (RCPEraseParametersCollection)responseCollection))
                                yield return op;
                        }
                        else if (responseCollection is RCPReadCRCParametersCollection)
                        {
                            foreach (var op in ProcessReadCRCParametersCollection((RCPReadCRCParametersCollection)requestCollection, (RCPReadCRCParametersCollection)responseCollection))
                                yield return op;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A write counts as accepted only when the reply echoes the requested address and size.
        /// Otherwise the rejection text shows both addresses in hex beside their sizes.
        /// </summary>
        private static IEnumerable<Operation> ProcessWriteParametersCollection(RCPWriteParametersCollection requestCollection, RCPWriteParametersCollection responseCollection)
        {
            if (responseCollection.Size == requestCollection.Size && responseCollection.Address == requestCollection.Address)
            {
                yield return new ReportAccept();
            }
            else
            {
                yield return new ReportReject($"Write failed (Request: [{requestCollection.Address.ToHexString()}, {requestCollection.Size}], Response: [{responseCollection.Address.ToHexString()}, {responseCollection.Size}])");
            }
        }

        /// <summary>
        /// Erase replies use the same echo check as writes: matching address and size means accept,
        /// anything else means reject.
        /// </summary>
        private static IEnumerable<Operation> ProcessEraseParametersCollection(RCPEraseParametersCollection requestCollection, RCPEraseParametersCollection responseCollection)
        {
            if (responseCollection.Size == requestCollection.Size && responseCollection.Address == requestCollection.Address)
            {
                yield return new ReportAccept();
            }
            else
            {
                yield return new ReportReject($"Erase failed (Request: [{requestCollection.Address.ToHexString()}, {requestCollection.Size}], Response: [{responseCollection.Address.ToHexString()}, {responseCollection.Size}])");
            }
        }

        /// <summary>
        /// Sorts a CRC reply by its address, and the first matching branch wins. An address outside
        /// every range yields nothing.
        /// </summary>
        private static IEnumerable<Operation> ProcessReadCRCParametersCollection(RCPReadCRCParametersCollection requestCollection, RCPReadCRCParametersCollection responseCollection)
        {
            // There are two 0x4000-byte windows, one starting at 0x03000000 for the input channel
            // and one at 0x03010000 for the output channel.
            if ((responseCollection.Address >= 0x03000000u && responseCollection.Address <= 0x03003FFFu) || (responseCollection.Address >= 0x03010000u && responseCollection.Address <= 0x03013FFFu))
            {
                if (responseCollection.Address < 0x03010000u) // Input Channel
                {
                    // A read that spans the whole 0x4000 window is a whole-channel CRC. Any other
                    // size is treated as one filter's CRC.
                    if (responseCollection.Size == 0x4000)
                    {
                        yield return new UpdateCRC(DSPChannelIdentifier.KDSPChannelIn, responseCollection.CRC);
                    }
                    else
                    {
                        // The filter index is the offset into the window divided by 64. For
                        // example, address 0x03000080 gives 0x80 / 64 = 2.
                        yield return new UpdateFilterCRC(DSPChannelIdentifier.KDSPChannelIn, ((responseCollection.Address - 0x03000000u) / 64u), responseCollection.CRC);
                    }
                }
                else // Output Channel
                {
                    if (responseCollection.Size == 0x4000)
                    {
                        yield return new UpdateCRC(DSPChannelIdentifier.KDSPChannelOut, responseCollection.CRC);
                    }
                    else
                    {
                        // Output filters are indexed the same way, so 0x03010040 gives index 1.
                        yield return new UpdateFilterCRC(DSPChannelIdentifier.KDSPChannelOut, ((responseCollection.Address - 0x03010000u) / 64u), responseCollection.CRC);
                    }
                }
            }
            else if (responseCollection.Address >= 0x03E00006u && responseCollection.Address < 0x03E03E7Fu)
            {
                yield return new UpdateUserMemoryCRC(responseCollection.Address, responseCollection.Size, responseCollection.CRC);
            }
            else if ((responseCollection.Address >= 0x03600000u && responseCollection.Address <= 0x03603FFFu && responseCollection.Address + responseCollection.Size - 1 <= 0x03603FFFu) || (responseCollection.Address >= 0x03604000u && responseCollection.Address <= 0x03607FFFu && responseCollection.Address + responseCollection.Size - 1 <= 0x03607FFFu))
            {
                // Addresses up to 0x03603FFF belong to the input channel, and higher ones belong
                // to the output channel.
                yield return new UpdateCustomFilterTapsCRC(responseCollection.Address <= 0x03603FFFu ? DSPChannelIdentifier.KDSPChannelIn : DSPChannelIdentifier.KDSPChannelOut, responseCollection.CRC);
            }
            else if ((responseCollection.Address >= 0x0200000Au && responseCollection.Address <= 0x02000027u && responseCollection.Address + responseCollection.Size - 1 <= 0x02000027u) || (responseCollection.Address >= 0x0200010Au && responseCollection.Address <= 0x02000127u && responseCollection.Address + responseCollection.Size - 1 <= 0x02000127u))
            {
                // Any address below the output window's start is in the input window, since the
                // range check above already passed.
                DSPChannelIdentifier channel = responseCollection.Address < 0x0200010Au ? DSPChannelIdentifier.KDSPChannelIn : DSPChannelIdentifier.KDSPChannelOut;

                yield return new UpdateParametersCRC(channel, responseCollection.CRC);
            }
        }
    }
}
