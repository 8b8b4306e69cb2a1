/*
 * Converts ADAU log commands that set DSP parameters into outgoing requests, and converts replies
 * to ADAU messages into operations, as part of the partial AdauProtocolHandler. Each command
 * handler, tagged with an AdauCommandHandler attribute, casts the command and has an AdauHelper
 * method serialize its parameters into a MemoryStream using the command's definition table. It
 * then yields requests addressed by the remote entity's protocol id, each with a fresh message id
 * from the context. Each operation handler, tagged with AdauOperationHandler, reads values from
 * the first collection of the incoming message and yields exactly one operation, mostly keyed by
 * the message's module id. All handlers are iterators, so nothing is cast, serialized or read
 * until the caller enumerates the result.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DalroVio.Adau;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Common.Adau.Commands.Base;
using DalroVio.Audio.Common.Adau.Commands.DSP;
using DalroVio.Audio.Common.Adau.Operations;
using DalroVio.Audio.Protocols.Adau.Messages;
using DalroVio.Audio.Protocols.Adau.Messages.Outgoing;
using DalroVio.Entities;
using DalroVio.Network;
using DalroVio.Network.Loggers;
using DalroVio.Network.Messages;

namespace DalroVio.Audio.Protocols.Adau
{
    /// <summary>
    /// The ADAU protocol handler.
    /// </summary>
    public partial class AdauProtocolHandler : IProtocolHandler
    {
        #region DalroVio.Network.Loggers.AdauLogCommand Handling

        /// <summary>
        /// Serializes peak limiter settings with the same AdauHelper.GetLimiterDspParameters call
        /// that the FD limiter handler uses, and sends them as one request.
        /// </summary>
        [AdauCommandHandler(AdauLogCommand.SetPeakLimiterDspParameters)]
        private static IEnumerable<OutgoingMessage> HandleSetPeakLimiterDspParameters(AdauConversionContext context, Entities.Command command)
        {
            // The cast is direct, so a command of another type throws InvalidCastException, and
            // only once the result is enumerated, because this is an iterator method.
            var setParametersCommand = (SetPeakLimiterDspParameters)command;
            var definitionTable = setParametersCommand.DefinitionTable;
            // Without a definition table the parameters cannot be laid out, so the handler yields
            // an empty sequence instead of a request.
            if (definitionTable != null)
            {
                // The stream is disposed when enumeration finishes or the enumerator is disposed,
                // so it lives only as long as the yielded request is pending.
                using (var stream = new MemoryStream())
                {
                    AdauHelper.GetLimiterDspParameters(setParametersCommand, stream, definitionTable);
                    // ToArray copies the whole stream contents regardless of the current position,
                    // so no rewind is needed here, unlike the chunked FD limiter handler.
                    yield return new SetDspParameterRequest(context.RemoteEntity.ProtocolId,
                        context.GetUniqueMessageId(), setParametersCommand.ModuleId, stream.ToArray());
                }
            }
        }

        /// <summary>
        /// Takes the base threshold command type, so any subclass of BaseSetPtDetectThParameters is
        /// accepted; its parameters go out in a single request.
        /// </summary>
        [AdauCommandHandler(AdauLogCommand.SetPtDetectThresholdParameters)]
        private static IEnumerable<OutgoingMessage> HandleSetPtDetectThresholdParameters(AdauConversionContext context, Entities.Command command)
        {
            var setParametersCommand = (BaseSetPtDetectThParameters)command;
            var definitionTable = setParametersCommand.DefinitionTable;
            if (definitionTable != null)
            {
                using (var stream = new MemoryStream())
                {
                    AdauHelper.GetPtDetectThDspParameters(setParametersCommand, stream, definitionTable);
                    yield return new SetDspParameterRequest(context.RemoteEntity.ProtocolId,
                        context.GetUniqueMessageId(), setParametersCommand.ModuleId, stream.ToArray());
                }
            }
        }

        /// <summary>
        /// Same flow as the threshold handler, but for tone generator settings cast to
        /// BaseSetPtDetectTgParameters.
        /// </summary>
        [AdauCommandHandler(AdauLogCommand.SetPtDetectToneGeneratorParameters)]
        private static IEnumerable<OutgoingMessage> HandleSetPtDetectToneGeneratorParameters(AdauConversionContext context, Entities.Command command)
        {
            var setParametersCommand = (BaseSetPtDetectTgParameters)command;
            var definitionTable = setParametersCommand.DefinitionTable;
            if (definitionTable != null)
            {
                using (var stream = new MemoryStream())
                {
                    AdauHelper.GetPtDetectToneGeneratorDspParameters(setParametersCommand, stream, definitionTable);
                    yield return new SetDspParameterRequest(context.RemoteEntity.ProtocolId,
                        context.GetUniqueMessageId(), setParametersCommand.ModuleId, stream.ToArray());
                }
            }
        }

        /// <summary>
        /// Output gain shares GetGainDspParameters with the input gain handler; only the command
        /// type differs.
        /// </summary>
        [AdauCommandHandler(AdauLogCommand.SetOutputGainDspParameters)]
        private static IEnumerable<OutgoingMessage> HandleSetOutputGainDspParameters(AdauConversionContext context, Entities.Command command)
        {
            var setParametersCommand = (SetOutputGainDspParameters)command;
            var definitionTable = setParametersCommand.DefinitionTable;
            if (definitionTable != null)
            {
                using (var stream = new MemoryStream())
                {
                    AdauHelper.GetGainDspParameters(setParametersCommand, stream, definitionTable);
                    yield return new SetDspParameterRequest(context.RemoteEntity.ProtocolId,
                        context.GetUniqueMessageId(), setParametersCommand.ModuleId, stream.ToArray());
                }
            }
        }

        /// <summary>
        /// Output EQ, input EQ and PT detect filters all serialize through
        /// GetParametricFilterDspParameters and send the whole payload as one request.
        /// </summary>
        [AdauCommandHandler(AdauLogCommand.SetOutputEqFilterDspParameters)]
        private static IEnumerable<OutgoingMessage> HandleSetOutputEqFilterDspParameters(AdauConversionContext context, Entities.Command command)
        {
            var setParametersCommand = (SetOutputEqFilterDspParameters)command;
            var definitionTable = setParametersCommand.DefinitionTable;
            if (definitionTable != null)
            {
                using (var stream = new MemoryStream())
                {
                    AdauHelper.GetParametricFilterDspParameters(setParametersCommand, stream, definitionTable);
                    yield return new SetDspParameterRequest(context.RemoteEntity.ProtocolId,
                        context.GetUniqueMessageId(), setParametersCommand.ModuleId, stream.ToArray());
                }
            }
        }

        /// <summary>
        /// Identical to the output EQ handler apart from the concrete command type used in the
        /// cast.
        /// </summary>
        [AdauCommandHandler(AdauLogCommand.SetInputEqFilterDspParameters)]
        private static IEnumerable<OutgoingMessage> HandleSetInputEqFilterDspParameters(AdauConversionContext context, Entities.Command command)
        {
            var setParametersCommand = (SetInputEqFilterDspParameters)command;
            var definitionTable = setParametersCommand.DefinitionTable;
            if (definitionTable != null)
            {
                using (var stream = new MemoryStream())
                {
                    AdauHelper.GetParametricFilterDspParameters(setParametersCommand, stream, definitionTable);
                    yield return new SetDspParameterRequest(context.RemoteEntity.ProtocolId,
                        context.GetUniqueMessageId(), setParametersCommand.ModuleId, stream.ToArray());
                }
            }
        }

        /// <summary>
        /// Casts to BaseSetDspFilterParameters, so any filter command derived from it passes, not
        /// just one concrete type.
        /// </summary>
        [AdauCommandHandler(AdauLogCommand.SetPtDetectFilterDspParameters)]
        private static IEnumerable<OutgoingMessage> HandleSetPtDetectFilterDspParameters(AdauConversionContext context, Entities.Command command)
        {
            var setParametersCommand = (BaseSetDspFilterParameters)command;
            var definitionTable = setParametersCommand.DefinitionTable;
            if (definitionTable != null)
            {
                using (var stream = new MemoryStream())
                {
                    AdauHelper.GetParametricFilterDspParameters(setParametersCommand, stream, definitionTable);
                    yield return new SetDspParameterRequest(context.RemoteEntity.ProtocolId,
                        context.GetUniqueMessageId(), setParametersCommand.ModuleId, stream.ToArray());
                }
            }
        }

        [AdauCommandHandler(AdauLogCommand.SetFDLimiterFilterDspParameters)]
        private static IEnumerable<OutgoingMessage> HandleSetFdLimiterFilterDspParameters(AdauConversionContext context, Entities.Command command)
        {
            // Unlike the other parametric filter handlers, this one splits the serialized payload
            // into chunks of at most 30 bytes, each sent as its own request.
            var setParametersCommand = (SetFdLimiterFilterDspParameters)command;
            var definitionTable = setParametersCommand.DefinitionTable;
            if (definitionTable != null)
            {
                using (var stream = new MemoryStream())
                {
                    // The chunk buffer is reused on every pass of the loop below.
                    var data = new byte[30];
                    AdauHelper.GetParametricFilterDspParameters(
                         setParametersCommand,
                         stream,
                         definitionTable);
                    // Writing leaves the position at the end of the stream; without rewinding, the
                    // first Read would return 0 and every request would be empty.
                    stream.Position = 0;
                    int index = 0;
                    // The loop steps by 30 regardless of how many bytes Read returned. When the
                    // length is not a multiple of 30, for example 70, three requests are sent: 30,
                    // 30 and a final one whose first 10 bytes are new and whose last 20 still hold
                    // the previous chunk's bytes, because the buffer is reused; only the bytes
                    // that Read returned are sent, so the final request holds 10 bytes.
                    while (index < stream.Length)
                    {
                        // With 60 bytes serialized, the first Read returns bytes 0 to 29 and the
                        // second bytes 30 to 59, giving two requests of 30 bytes.
                        var read = stream.Read(data, 0, 30);
                        // Take(read).ToArray() builds a new array, so later reads into the shared
                        // buffer do not change payloads already yielded, and each chunk gets its
                        // own message id. An empty stream skips the loop and yields no request at
                        // all, whereas the other handlers would send one empty payload.
                        yield return new SetDspParameterRequest(context.RemoteEntity.ProtocolId,
                            context.GetUniqueMessageId(), setParametersCommand.ModuleId, data.Take(read).ToArray());
                        index += 30;
                    }
                }
            }
        }

        /// <summary>
        /// Output delay uses GetDelayDspParameters, which the input delay handler also uses for
        /// every DSP type except HighDSP.
        /// </summary>
        [AdauCommandHandler(AdauLogCommand.SetOutputDelayDspParameters)]
        private static IEnumerable<OutgoingMessage> HandleSetOutputDelayDspParameters(AdauConversionContext context, Entities.Command command)
        {
            var setParametersCommand = (SetOutputDelayDspParameters)command;
            var definitionTable = setParametersCommand.DefinitionTable;
            if (definitionTable != null)
            {
                using (var stream = new MemoryStream())
                {
                    AdauHelper.GetDelayDspParameters(setParametersCommand, stream, definitionTable);
                    yield return new SetDspParameterRequest(context.RemoteEntity.ProtocolId,
                        context.GetUniqueMessageId(), setParametersCommand.ModuleId, stream.ToArray());
                }
            }
        }

        /// <summary>
        /// Serializes mono mix settings with GetMonoMixDspParameters into a single request.
        /// </summary>
        [AdauCommandHandler(AdauLogCommand.SetMonoMixDspParameters)]
        private static IEnumerable<OutgoingMessage> HandleSetMonoMixDspParameters(AdauConversionContext context, Entities.Command command)
        {
            var setParametersCommand = (SetMonoMixDspParameters)command;
            var definitionTable = setParametersCommand.DefinitionTable;
            if (definitionTable != null)
            {
                using (var stream = new MemoryStream())
                {
                    AdauHelper.GetMonoMixDspParameters(setParametersCommand, stream, definitionTable);
                    yield return new SetDspParameterRequest(context.RemoteEntity.ProtocolId,
                        context.GetUniqueMessageId(), setParametersCommand.ModuleId, stream.ToArray());
                }
            }
        }

        /// <summary>
        /// Input gain shares GetGainDspParameters with the output gain handler.
        /// </summary>
        [AdauCommandHandler(AdauLogCommand.SetInputGainDspParameters)]
        private static IEnumerable<OutgoingMessage> HandleSetInputGainDspParameters(AdauConversionContext context, Entities.Command command)
        {
            var setParametersCommand = (SetInputGainDspParameters)command;
            var definitionTable = setParametersCommand.DefinitionTable;
            if (definitionTable != null)
            {
                using (var stream = new MemoryStream())
                {
                    AdauHelper.GetGainDspParameters(setParametersCommand, stream, definitionTable);
                    yield return new SetDspParameterRequest(context.RemoteEntity.ProtocolId,
                        context.GetUniqueMessageId(), setParametersCommand.ModuleId, stream.ToArray());
                }
            }
        }

        [AdauCommandHandler(AdauLogCommand.SetInputDelayDspParameters)]
        private static IEnumerable<OutgoingMessage> HandleSetInputDelayDspParameters(AdauConversionContext context, Entities.Command command)
        {
            var setParametersCommand = (SetInputDelayDspParameters)command;
            // HighDSP takes a separate path that needs no definition table and sends
            // SetHighDspInputDelayRequest instead of a generic DSP parameter request.
            if (setParametersCommand.AdauDspType == AdauDspType.HighDSP)
            {
                // The HighDSP bytes come straight from the command, so this branch yields a
                // request even when DefinitionTable is null.
                var bytes = AdauHelper.GetHighDspDelayDspParams(setParametersCommand);
                yield return new SetHighDspInputDelayRequest(context.RemoteEntity.ProtocolId,
                        context.GetUniqueMessageId(), setParametersCommand.ModuleId, bytes);
            }
            else
            {
                // For every other DSP type the request needs the definition table, and none is
                // sent without it.
                var definitionTable = setParametersCommand.DefinitionTable;
                if (definitionTable != null)
                {
                    using (var stream = new MemoryStream())
                    {
                        AdauHelper.GetDelayDspParameters(setParametersCommand, stream, definitionTable);
                        yield return new SetDspParameterRequest(context.RemoteEntity.ProtocolId,
                            context.GetUniqueMessageId(), setParametersCommand.ModuleId, stream.ToArray());
                    }
                }
            }
        }

        /// <summary>
        /// FD limiter settings share GetLimiterDspParameters with the peak limiter but, unlike the
        /// FD limiter filter, are sent in one unchunked request.
        /// </summary>
        [AdauCommandHandler(AdauLogCommand.SetFdLimiterDspParameters)]
        private static IEnumerable<OutgoingMessage> HandleSetFdLimiterDspParameters(AdauConversionContext context, Entities.Command command)
        {
            var setParametersCommand = (SetFdLimiterDspParameters)command;
            var definitionTable = setParametersCommand.DefinitionTable;
            if (definitionTable != null)
            {
                using (var stream = new MemoryStream())
                {
                    AdauHelper.GetLimiterDspParameters(setParametersCommand, stream, definitionTable);
                    yield return new SetDspParameterRequest(context.RemoteEntity.ProtocolId,
                        context.GetUniqueMessageId(), setParametersCommand.ModuleId, stream.ToArray());
                }
            }
        }
        #endregion

        #region Adau Operation Handling

        /// <summary>
        /// Operation handlers read values from msg.Collections[0] and ignore the context and
        /// outgoing message, apart from the definition table handler, which uses the context.
        /// </summary>
        [AdauOperationHandler(AdauMessageCommand.GetLockingParameters)]
        private static IEnumerable<Operation> HandleGetLockingParametersOperation(ConversionContext context, OutgoingMessage outgoingMessage, BaseIncomingMessage msg)
        {
            // The raw bytes of the first collection are passed on unparsed as the locking
            // conditions.
            var conditions = msg.Collections[0].GetBytes();
            yield return new UpdateLockingParametersOperation(msg.ModuleId, conditions);
        }

        [AdauOperationHandler(AdauMessageCommand.GetDiscoveryString)]
        private static IEnumerable<Operation> HandleGetDiscoveryStringOperation(ConversionContext context, OutgoingMessage outgoingMessage, BaseIncomingMessage msg)
        {
            // Read with GetString(50) and, unlike the name and serial handlers, not trimmed, so
            // any trailing padding is kept.
            var discoverystring = msg.Collections[0].GetString(50);
            yield return new UpdateDiscoveryString(msg.ModuleId, discoverystring);
        }

        [AdauOperationHandler(AdauMessageCommand.GetPresetLoadProtection)]
        private static IEnumerable<Operation> HandleGetPresetLoadProtectionOperation(ConversionContext context, OutgoingMessage outgoingMessage, BaseIncomingMessage msg)
        {
            // The value is read as a string with GetString(16) and passed on untrimmed.
            var guid = msg.Collections[0].GetString(16);
            yield return new UpdatePresetLoadProtection(msg.ModuleId, guid);
        }

        [AdauOperationHandler(AdauMessageCommand.CRCFirmware)]
        private static IEnumerable<Operation> HandleCRCFirmwareOperation(ConversionContext context, OutgoingMessage outgoingMessage, BaseIncomingMessage msg)
        {
            // Firmware and preset CRC replies are read the same way with GetCRCValue and differ
            // only in the operation they produce.
            var crc = msg.Collections[0].GetCRCValue();
            yield return new CRCFirmwareOperation(msg.ModuleId, crc);
        }

        [AdauOperationHandler(AdauMessageCommand.GetPresetData)]
        private static IEnumerable<Operation> HandleGetPresetDataOperation(ConversionContext context, OutgoingMessage outgoingMessage, BaseIncomingMessage msg)
        {
            // The preset data is forwarded as the raw bytes of the first collection.
            var data = msg.Collections[0].GetBytes();
            yield return new UpdatePresetDataOperation(msg.ModuleId, data);
        }

        [AdauOperationHandler(AdauMessageCommand.CRCPreset)]
        private static IEnumerable<Operation> HandleCRCPresetOperation(ConversionContext context, OutgoingMessage outgoingMessage, BaseIncomingMessage msg)
        {
            // Same read as the firmware CRC handler, producing a CRCPresetOperation instead.
            var crc = msg.Collections[0].GetCRCValue();
            yield return new CRCPresetOperation(msg.ModuleId, crc);
        }

        [AdauOperationHandler(AdauMessageCommand.GetCurrentPresetID)]
        private static IEnumerable<Operation> HandleGetCurrentPresetIdOperation(ConversionContext context, OutgoingMessage outgoingMessage, BaseIncomingMessage msg)
        {
            // The preset id is the single byte at offset 0 of the first collection.
            var id = msg.Collections[0].GetByte(0);
            yield return new UpdateCurrentPresetIdOperation(msg.ModuleId, id);
        }

        [AdauOperationHandler(AdauMessageCommand.GetCurrentPresetName)]
        private static IEnumerable<Operation> HandleGetCurrentPresetNameOperation(ConversionContext context, OutgoingMessage outgoingMessage, BaseIncomingMessage msg)
        {
            // TrimEnd removes trailing whitespace from the GetString(30) result, so padded names
            // come through without it.
            var name = msg.Collections[0].GetString(30).TrimEnd();
            yield return new UpdateCurrentPresetNameOperation(msg.ModuleId, name);
        }

        [AdauOperationHandler(AdauMessageCommand.GetName)]
        private static IEnumerable<Operation> HandleGetNameOperation(ConversionContext context, OutgoingMessage outgoingmessage, BaseIncomingMessage msg)
        {
            // Read with GetString(15) and trimmed of trailing whitespace.
            var name = msg.Collections[0].GetString(15).TrimEnd();

            // Unlike the other handlers, the resulting operation carries no module id, only the
            // name.
            yield return new UpdateDeviceNameOperation(name);
        }

        [AdauOperationHandler(AdauMessageCommand.GetSlotLocking)]
        private static IEnumerable<Operation> HandleGetSlotLockingOperation(ConversionContext context, OutgoingMessage outgoingmessage, BaseIncomingMessage msg)
        {
            // Only a first byte equal to exactly 1 counts as locked; every other value falls to
            // the unlocked branch.
            var slotLocked = msg.Collections[0].GetByte(0) == 1;
            if (slotLocked)
            {
                // Socket and slot are consecutive UInt16 values at offsets 1 and 3, right after
                // the lock flag byte, so a locked reply needs at least five bytes.
                ushort socketNumber = msg.Collections[0].GetUInt16(1);
                ushort slotNumber = msg.Collections[0].GetUInt16(3);
                yield return new GetSlotLockingOperation(socketNumber, slotNumber);
            }
            else yield return new GetSlotLockingOperation(0,0);
        }

        /// <summary>
        /// Carries no payload; the operation records only which module replied.
        /// </summary>
        [AdauOperationHandler(AdauMessageCommand.SetPresetRawData)]
        private static IEnumerable<Operation> HandleSetPresetRawDataOperation(ConversionContext context, OutgoingMessage outgoingmessage, BaseIncomingMessage msg)
        {
            yield return new SetPresetRawDataOperation(msg.ModuleId); 
        }

        [AdauOperationHandler(AdauMessageCommand.GetCurrentPresetDT)]
        private static IEnumerable<Operation> HandleGetCurrentPresetDTOperation(ConversionContext context, OutgoingMessage outgoingMessage, BaseIncomingMessage msg)
        {
            // The definition table and the availability table are both taken from GetBytes on the
            // first collection, read once each.
            var currentDT = AdauHelper.ConvertToDefinitionTable(msg.Collections[0].GetBytes());
            var availabilityTable = msg.Collections[0].GetBytes();
            // The table is attached only when the availability bytes are non-empty, their first
            // byte is 1 and the conversion returned a table; in every other case nothing is
            // attached.
            if (availabilityTable.Length > 0 && availabilityTable[0] == 1 && currentDT is not null)
            {
                ((AdauConversionContext)context).AttachDefinitionTable(msg.ModuleId, currentDT);
                // The cast to AdauConversionContext throws if the handler is given another context
                // type, and attaching happens before the operation is yielded.
                yield return new UpdateCurrentPresetAvailabilityTableOperation(msg.ModuleId, availabilityTable);
            }
            else
            {
                // A null availability table is reported so the receiver still gets one operation
                // when no usable table came back.
                yield return new UpdateCurrentPresetAvailabilityTableOperation(msg.ModuleId, null);
            }
        }

        [AdauOperationHandler(AdauMessageCommand.GetMuteSw)]
        private static IEnumerable<Operation> HandleGetMuteSwOperation(ConversionContext context, OutgoingMessage outgoingMessage, BaseIncomingMessage msg)
        {
            // The mute state is the boolean at offset 0 of the first collection.
            var state = msg.Collections[0].GetBoolean(0);
            yield return new UpdateMuteSwOperation(msg.ModuleId, state);
        }

        [AdauOperationHandler(AdauMessageCommand.GetBoardSerial)]
        private static IEnumerable<Operation> HandleGetBoardSerialOperation(ConversionContext context, OutgoingMessage outgoingMessage, BaseIncomingMessage msg)
        {
            // Read with GetString(8) and trimmed of trailing whitespace before being reported for
            // the module.
            var serial = msg.Collections[0].GetString(8).TrimEnd();
            yield return new UpdateBoardSerialOperation(msg.ModuleId, serial);
        }

        #endregion
    }
}
