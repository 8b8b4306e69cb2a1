/*
 * Turns UI and DSP parameter commands into outgoing protocol requests for a remote entity. Each
 * handler casts the generic command to the type it expects and, when that works, serializes the
 * command's values to bytes. It then wraps them in a SetUiParameterRequest, SetDspParameterRequest
 * or GenericRCPRequest, stamped with the remote entity's protocol id and a fresh message id from
 * the context. Every handler is an iterator, so no work is done and no message id is taken until
 * the caller enumerates the result. The aux preset path collects many DSP commands through
 * AdauHelper, splits them into addressed write entries and sends them in batches of five.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Common.Adau.Commands;
using DalroVio.Audio.Common.Adau.Commands.Base;
using DalroVio.Audio.Common.Adau.Commands.DSP;
using DalroVio.Audio.Common.Adau.Commands.UI;
using DalroVio.Audio.Protocols.Adau.Messages;
using DalroVio.Audio.Protocols.Adau.Messages.Incoming;
using DalroVio.Audio.Protocols.Adau.Messages.Outgoing;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Network;
using DalroVio.Network.Messages;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Text;

namespace DalroVio.Audio.Protocols.Adau
{
    public partial class AdauProtocolHandler : IProtocolHandler
    {
        #region UI Parameters

        
        /// <summary>
        /// Sends the phase reverse flag as a one-byte UI parameter value at the command's module
        /// and parameter offset.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetInputPhaseReverseUiParameters(AdauConversionContext context, Entities.Command command)
        {
            // A failed cast leaves cmd null, and a null command or context makes the iterator
            // yield nothing rather than throw.
            var cmd = command as SetInputPhaseReverseUiParameters;
            if (cmd != null && context != null)
            {
                // Enable becomes a single byte through ToByte, and the parameter offset is
                // narrowed to ushort, which keeps only its low 16 bits.
                yield return new SetUiParameterRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), cmd.ModuleId, new byte[] { cmd.Enable.ToByte() },
                    (ushort)cmd.ParameterOffset);
            }
        }

        
        /// <summary>
        /// Sends the output gain as a four-byte float UI parameter.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetOutputGainUiParameters(AdauConversionContext context, Entities.Command command)
        {
            var cmd = command as SetOutputGainUiParameters;
            if (cmd != null && context != null)
            {
                // Gain is cast to float before BitConverter.GetBytes, so the payload is always 4
                // bytes in the machine's byte order, whatever the declared type of Gain.
                yield return new SetUiParameterRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), cmd.ModuleId, BitConverter.GetBytes((float)cmd.Gain),
                    (ushort)cmd.ParameterOffset);
            }
        }

        
        /// <summary>
        /// Sends an output EQ filter as one UI parameter whose payload is the encoded parameter
        /// collection built from the command.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetOutputEqFilterUiParameters(AdauConversionContext context, Entities.Command command)
        {
            var cmd = command as SetOutputEqFilterUiParameters;
            if (cmd != null && context != null)
            {
                // A null collection means nothing to send, and the iterator ends with no message.
                var collection = cmd.ToParametersCollection();
                if (collection != null)
                {
                    // The stream lives only until the request is yielded, so ToArray is used to
                    // copy its contents into an array the request keeps.
                    using (MemoryStream stream = new MemoryStream())
                    {
                        collection.Encode(stream);
                        yield return new SetUiParameterRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), cmd.ModuleId, stream.ToArray(), (ushort)cmd.ParameterOffset);
                    }
                }
            }

            yield break;
        }

        
        /// <summary>
        /// Sends the output delay as a four-byte float UI parameter, encoded the same way as the
        /// gain handlers.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetOutputDelayUiParameters(AdauConversionContext context, Entities.Command command)
        {
            var cmd = command as SetOutputDelayUiParameters;
            if (cmd != null && context != null)
            {
                yield return new SetUiParameterRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), cmd.ModuleId, BitConverter.GetBytes((float)cmd.Delay),
                    (ushort)cmd.ParameterOffset);
            }
        }

        
        /// <summary>
        /// Sends the mono mix switch as a one-byte UI parameter value.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetMonoMixUiParameters(AdauConversionContext context, Entities.Command command)
        {
            var cmd = command as SetMonoMixUiParameters;
            if (cmd != null && context != null)
            {
                yield return new SetUiParameterRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), cmd.ModuleId, new byte[] { cmd.Enable.ToByte() },
                    (ushort)cmd.ParameterOffset);
            }
        }

        
        /// <summary>
        /// Sends the input mute switch as a one-byte UI parameter value.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetInputMuteUiParameters(AdauConversionContext context, Entities.Command command)
        {
            var cmd = command as SetInputMuteUiParameters;
            if (cmd != null && context != null)
            {
                yield return new SetUiParameterRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), cmd.ModuleId, new byte[] { cmd.Enable.ToByte() },
                    (ushort)cmd.ParameterOffset);
            }
        }

        
        /// <summary>
        /// Sends the input gain as a four-byte float UI parameter.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetInputGainUiParameters(AdauConversionContext context, Entities.Command command)
        {
            var cmd = command as SetInputGainUiParameters;
            if (cmd != null && context != null)
            {
                yield return new SetUiParameterRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), cmd.ModuleId, BitConverter.GetBytes((float)cmd.Gain),
                    (ushort)cmd.ParameterOffset);
            }
        }

        
        /// <summary>
        /// Sends an input EQ filter as the encoded parameter collection from the command, in a
        /// single UI parameter request.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetInputEqFilterUiParameters(AdauConversionContext context, Entities.Command command)
        {
            var cmd = command as SetInputEqFilterUiParameters;
            if (cmd != null && context != null)
            {
                // A null collection ends the iterator without yielding a request.
                var collection = cmd.ToParametersCollection();
                if (collection != null)
                {
                    using (MemoryStream stream = new MemoryStream())
                    {
                        collection.Encode(stream);
                        yield return new SetUiParameterRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), cmd.ModuleId, stream.ToArray(), (ushort)cmd.ParameterOffset);
                    }
                }
            }

            yield break;
        }

      
        /// <summary>
        /// Sends the tone generator settings as one UI parameter holding the encoded parameter
        /// collection.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetPtDetectTgUiParameters(AdauConversionContext context, Entities.Command command)
        {
            var cmd = command as SetPtDetectTgUiParameters;
            if (cmd != null && context != null)
            {
                var collection = cmd.ToParametersCollection();
                if (collection != null)
                {
                    using (MemoryStream stream = new MemoryStream())
                    {
                        collection.Encode(stream);
                        yield return new SetUiParameterRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), cmd.ModuleId, stream.ToArray(), (ushort)cmd.ParameterOffset);
                    }
                }
            }

            yield break;
        }

        
        /// <summary>
        /// Handles every threshold command built on BaseSetUiGpioThresholdParameters, choosing the
        /// payload layout by the concrete type.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetPtDetectThresholdUiParameters(AdauConversionContext context, Entities.Command command)
        {
            // The cast goes to the shared base type, so any derived threshold command passes the
            // null check here.
            var cmd = command as BaseSetUiGpioThresholdParameters;
            if (cmd != null && context != null)
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    // Only SetPtDetectVinThUiParameters carries a frequency, so it alone is
                    // encoded as GpioThresholdFrequencyParameters; every other threshold type is
                    // encoded without one.
                    if (command is SetPtDetectVinThUiParameters)
                        new GpioThresholdFrequencyParameters
                        {
                            IsEnabled = cmd.IsEnabled,
                            Low = (float)cmd.Low,
                            High = (float)cmd.High,
                            Frequency = (float)((SetPtDetectVinThUiParameters)cmd).Frequency,
                        }
                        .Encode(stream);
                    else
                        new GpioThresholdParameters
                        {
                            IsEnabled = cmd.IsEnabled,
                            Low = (float)cmd.Low,
                            High = (float)cmd.High,
                        }
                        .Encode(stream);


                    // One request is sent with whichever layout was written to the stream.
                    yield return new SetUiParameterRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), cmd.ModuleId, stream.ToArray(),
                        (ushort)cmd.ParameterOffset);
                }
            }
        }

        
        /// <summary>
        /// Sends the input routing source as a single byte; the cast to byte keeps only the low 8
        /// bits of Source.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetInputRoutingUiParameters(AdauConversionContext context, Entities.Command command)
        {
            var cmd = command as SetInputRoutingUiParameters;
            if (cmd != null && context != null)
            {
                yield return new SetUiParameterRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), cmd.ModuleId, new byte[] { (byte)cmd.Source },
                    (ushort)cmd.ParameterOffset);
            }
        }

        
        /// <summary>
        /// Sends the mute LED state; BitConverter.GetBytes sizes the payload by the declared type
        /// of Mute.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetMuteLedUiParameters(AdauConversionContext context, Entities.Command command)
        {
            var cmd = command as SetMuteLedUiParameters;
            if (cmd != null && context != null)
            {
                yield return new SetUiParameterRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), cmd.ModuleId, BitConverter.GetBytes(cmd.Mute),
                    (ushort)cmd.ParameterOffset);
            }
        }

        
        /// <summary>
        /// Sends the input delay as a four-byte float UI parameter.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetInputDelayUiParameters(AdauConversionContext context, Entities.Command command)
        {
            var cmd = command as SetInputDelayUiParameters;
            if (cmd != null && context != null)
            {
                yield return new SetUiParameterRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), cmd.ModuleId, BitConverter.GetBytes((float)cmd.Delay),
                    (ushort)cmd.ParameterOffset);
            }
        }

        
        /// <summary>
        /// Turns each DSP command of an aux preset into addressed register writes and sends them as
        /// GenericRCPRequest messages. Each write holds at most five entries.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetAuxPresetDspParameters(AdauConversionContext context, Entities.Command command)
        {
            var cmd = command as SetAuxPresetDspParameters;
            // Writes from all sub-commands collect here first, so batching can cross the
            // boundaries between sub-commands.
            var toSend = new List<RCPWriteParametersCollection>();
            // Each sub-command carries its own definition table, which is passed to the AdauHelper
            // encoder chosen below.
            foreach (var dspCommand in cmd.AuxDspCommands)
            {
                var definitionTable = dspCommand.DefinitionTable;
          
                // A new stream is opened for each sub-command, so its encoded records never mix
                // with those of another sub-command.
                using (MemoryStream stream = new MemoryStream())
                {
                    //monomix
                    if (dspCommand is SetMonoMixDspParameters)
                    {
                        AdauHelper.GetMonoMixDspParameters((SetMonoMixDspParameters)dspCommand, stream, definitionTable);
                        // AddRange enumerates the lazy GenerateWriteAuxParameters at once, while
                        // the stream is still open inside this using block.
                        toSend.AddRange(GenerateWriteAuxParameters(stream, cmd.ModuleId));
                    }
                    //gain
                    if (dspCommand is SetInputGainDspParameters ||
                        dspCommand is SetOutputGainDspParameters)
                    {
                        // Input and output gain share the BaseSetDspGainParameters encoder.
                        AdauHelper.GetGainDspParameters((BaseSetDspGainParameters)dspCommand, stream, definitionTable);
                        toSend.AddRange(GenerateWriteAuxParameters(stream, cmd.ModuleId));
                    }
                    //delay
                    if (dspCommand is SetInputDelayDspParameters ||
                        dspCommand is SetOutputDelayDspParameters)
                    {
                        // Input and output delay share the BaseSetDspDelayParameters encoder.
                        AdauHelper.GetDelayDspParameters((BaseSetDspDelayParameters)dspCommand, stream, definitionTable);
                        toSend.AddRange(GenerateWriteAuxParameters(stream, cmd.ModuleId));
                    }
                    //parametric eq
                    if (dspCommand is SetInputEqFilterDspParameters ||
                        dspCommand is SetOutputEqFilterDspParameters ||
                        dspCommand is SetFdLimiterFilterDspParameters)
                    {
                        // Input EQ, output EQ and the FD limiter filter are all encoded as
                        // parametric filters.
                        AdauHelper.GetParametricFilterDspParameters((BaseSetDspFilterParameters)dspCommand, stream, definitionTable);
                        toSend.AddRange(GenerateWriteAuxParameters(stream, cmd.ModuleId));
                    }
                    //xover
                    if (dspCommand is SetXOverDspParameters)
                    {
                        // The xover encoder reports whether it wrote anything; only a true result
                        // adds writes.
                        if (AdauHelper.GetXoverFilterDspParameters((SetXOverDspParameters)dspCommand, stream, definitionTable))
                        {
                            toSend.AddRange(GenerateWriteAuxParameters(stream, cmd.ModuleId));
                        }
                    }
                    //limiters
                    if (dspCommand is SetRmsLimiterDspParameters ||
                        dspCommand is SetFdLimiterDspParameters ||
                        dspCommand is SetPeakLimiterDspParameters)
                    {
                        // The three limiter kinds share the BaseSetDspLimiterParameters encoder.
                        AdauHelper.GetLimiterDspParameters((BaseSetDspLimiterParameters)dspCommand, stream, definitionTable);
                        toSend.AddRange(GenerateWriteAuxParameters(stream, cmd.ModuleId));
                    }
                    //mute
                    if (dspCommand is SetMuteDspParameters)
                    {
                        AdauHelper.GetMuteDspParameters((SetMuteDspParameters)dspCommand, stream, definitionTable);
                        toSend.AddRange(GenerateWriteAuxParameters(stream, cmd.ModuleId));
                    }
                    //source routing
                    if (dspCommand is SetInputSourceDspParameters)
                    {
                        AdauHelper.GetSourceRoutingDspParameters((SetInputSourceDspParameters)dspCommand, stream, definitionTable);
                        toSend.AddRange(GenerateWriteAuxParameters(stream, cmd.ModuleId));
                    }
                    //ptdetect thresholds
                    if (dspCommand is SetPtDetectVoutThDspParameters ||
                        dspCommand is SetPtDetectIoutThDspParameters ||
                        dspCommand is SetPtDetectVinThDspParameters)
                    {
                        // The three threshold kinds share one encoder through
                        // BaseSetPtDetectThParameters.
                        AdauHelper.GetPtDetectThDspParameters((BaseSetPtDetectThParameters)dspCommand, stream, definitionTable);
                        toSend.AddRange(GenerateWriteAuxParameters(stream, cmd.ModuleId));
                    }
                    //ptdetect filters
                    if (dspCommand is SetPtDetectVinFilterDspParameters ||
                        dspCommand is SetPtDetectVoutFilterDspParameters ||
                        dspCommand is SetPtDetectIoutFilterDspParameters)
                    {
                        // The detection filters reuse the parametric filter encoder that the EQ
                        // commands use.
                        AdauHelper.GetParametricFilterDspParameters((BaseSetDspFilterParameters)dspCommand, stream, definitionTable);
                        toSend.AddRange(GenerateWriteAuxParameters(stream, cmd.ModuleId));
                    }
                    //ptdetect toneGen
                    if (dspCommand is SetPtDetectTgFreqDspParameters ||
                        dspCommand is SetPtDetectTgGainDspParameters ||
                        dspCommand is SetPtDetectTgEnableDspParameters)
                    {
                        // Tone generator frequency, gain and enable share one encoder through
                        // BaseSetPtDetectTgParameters.
                        AdauHelper.GetPtDetectToneGeneratorDspParameters((BaseSetPtDetectTgParameters)dspCommand, stream, definitionTable);
                        toSend.AddRange(GenerateWriteAuxParameters(stream, cmd.ModuleId));
                    }
                    if (dspCommand is SetDampingDspParameters)
                    {
                        AdauHelper.GetDampingDspParameters((SetDampingDspParameters)dspCommand, stream, definitionTable);
                        toSend.AddRange(GenerateWriteAuxParameters(stream, cmd.ModuleId));
                    }
                }
            }
            // Batch size for each GenericRCPRequest.
            const int TO_SEND_COUNT = 5;
            //send o segment of 5 RCPWriteParametercollection at a time
            for (int i = 0; i < toSend.Count; i += TO_SEND_COUNT)
            {
                // Takes five entries, or fewer for the final batch: for 12 entries i runs 0, 5 and
                // 10, giving batches of 5, 5 and 2. An empty list sends nothing.
                RCPWriteParametersCollection[] partialSegment = toSend.ToArray(i, toSend.Count - i >= TO_SEND_COUNT ? TO_SEND_COUNT : toSend.Count - i);
                yield return new GenericRCPRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), cmd.ModuleId, partialSegment);
            }


            yield break;
        }

        
        /// <summary>
        /// Reads the stream as 6-byte records, each a 2-byte address word followed by a 4-byte
        /// value. It yields one write entry per record.
        /// </summary>
        private static IEnumerable<RCPWriteParametersCollection> GenerateWriteAuxParameters(MemoryStream stream, uint moduleId)
        {
            // One 4-byte scratch buffer is reused for every record, so each entry gets its own
            // copy through data.ToArray.
            byte[] data = new byte[4];
            // Reading starts at the beginning because the encoder leaves the position at the end
            // of what it wrote.
            stream.Position = 0;
            for (int i = 0; i < stream.Length; i += 6)
            {
                // BitConverter reads straight from the underlying buffer without moving the
                // position, and the word is scaled by 4: a word of 0x0010 becomes an offset of
                // 0x40.
                var addr = (ushort)(BitConverter.ToUInt16(stream.GetBuffer(), i) * 4);
                // Moves past the address bytes that were read directly, so the value read starts
                // at the record's byte 2.
                stream.Position += 2;
                // Reads the record's 4 value bytes into data and advances the position to the next
                // record.
                stream.ReadEndianess(data, 0, 4, true);
                // The final address adds the module base computed by Address.Compute, a fixed
                // offset and the scaled address word.
                yield return new RCPWriteParametersCollection(
                        Address.Compute(moduleId, 0xD000u) + 0x164bu + addr,
                        data.ToArray());
            }
        }

        /// <summary>
        /// Encodes the crossover settings into the stream and sends them as a series of DSP
        /// parameter requests, each carrying a 30-byte chunk.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetXOverDspParameters(AdauConversionContext context, Entities.Command command)
        {
            var cmd = command as SetXOverDspParameters;
            // The definition table is read through the base type, and a null table means no
            // request.
            var definitionTable = (command as BaseSetDspParameters).DefinitionTable;

            if (definitionTable != null)
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    // Holds one chunk and is refilled on each pass, so each request receives its
                    // own copy from ToArray.
                    var partialBuffer = new byte[30];
                    // Requests are sent only when the xover encoder reports that it wrote data.
                    if (AdauHelper.GetXoverFilterDspParameters(cmd, stream, definitionTable))
                    {
                        stream.Position = 0;
                        // Steps through the stream in 30-byte steps: 60 bytes give two requests,
                        // and 61 bytes give three.
                        for (int i = 0; i < stream.Length; i += partialBuffer.Length)
                        {
                            stream.Read(partialBuffer);
                            yield return new SetDspParameterRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), cmd.ModuleId, partialBuffer.ToArray());
                        }
                    }
                }
            }

            yield break;
        }

        /// <summary>
        /// Encodes the mute state with the definition table and sends the whole stream as one DSP
        /// parameter request.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetMuteDspParameters(AdauConversionContext context, Entities.Command command)
        {
            var cmd = command as SetMuteDspParameters;
            var definitionTable = (command as BaseSetDspParameters).DefinitionTable;
            // Without a definition table nothing is encoded or sent.
            if (definitionTable != null)
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    AdauHelper.GetMuteDspParameters(cmd, stream, definitionTable);
                    yield return new SetDspParameterRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), cmd.ModuleId, stream.ToArray());
                }
            }

            yield break;
        }

        /// <summary>
        /// Encodes the damping settings and sends them in a single DSP parameter request.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetDampingDspParameters(AdauConversionContext context, Entities.Command command)
        {
            var cmd = command as SetDampingDspParameters;
            var definitionTable = (command as BaseSetDspParameters).DefinitionTable;
            if (definitionTable != null)
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    AdauHelper.GetDampingDspParameters(cmd, stream, definitionTable);
                    yield return new SetDspParameterRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), cmd.ModuleId, stream.ToArray());
                }
            }

            yield break;
        }

        
        /// <summary>
        /// Encodes the input source routing and sends it as one DSP parameter request.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetInputSourceDspParameters(AdauConversionContext context, Entities.Command command)
        {
            var cmd = command as SetInputSourceDspParameters;
            var definitionTable = (command as BaseSetDspParameters).DefinitionTable;
            if (definitionTable != null)
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    AdauHelper.GetSourceRoutingDspParameters(cmd, stream, definitionTable);
                    yield return new SetDspParameterRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), cmd.ModuleId, stream.ToArray());
                }
            }

            yield break;
        }

        /// <summary>
        /// Encodes the RMS limiter with the shared limiter encoder and sends it in a single DSP
        /// parameter request.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetRmsLimiterDspParameters(AdauConversionContext context, Entities.Command command)
        {
            var cmd = command as SetRmsLimiterDspParameters;
            var definitionTable = (command as BaseSetDspParameters).DefinitionTable;
            if (definitionTable != null)
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    AdauHelper.GetLimiterDspParameters(cmd, stream, definitionTable);
                    yield return new SetDspParameterRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), cmd.ModuleId, stream.ToArray());
                }
            }

            yield break;
        }
        #endregion
    }
}
