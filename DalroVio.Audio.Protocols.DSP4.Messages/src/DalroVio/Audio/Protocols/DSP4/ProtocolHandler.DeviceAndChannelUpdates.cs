/*
 * Converts between this handler's commands and DSP4 network messages, in both directions. The
 * outgoing handlers take a ConversionContext and a Command, obtain a message id from the context
 * and yield a single request message. The static incoming handlers take the remote entity, the
 * request that was sent and the reply that came back. They cast the reply to its concrete response
 * type and yield one Operation built from its fields; none of them read the entity or the request.
 * Most handlers are iterators, so their bodies, the casts included, run only when the caller
 * enumerates the result. HandleUpdateFirmwarePart can yield nothing, and
 * HandleUpdateWriteFirmwareCommand returns null.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common.DSP4.Commands.Input;
using DalroVio.Audio.Common.DSP4.Commands.LitemodSoa;
using DalroVio.Audio.Common.DSP4.Commands.Output;
using DalroVio.Audio.Common.DSP4.Commands.Output.Channel;
using DalroVio.Audio.Common.DSP4.Commands.Output.Channel.LiveImpedance;
using DalroVio.Audio.Common.DSP4.Operations;
using DalroVio.Audio.Common.DSP4.Operations.Input;
using DalroVio.Audio.Common.DSP4.Operations.Output;
using DalroVio.Audio.Common.DSP4.Operations.Output.Channel;
using DalroVio.Audio.Common.DSP4.Operations.Output.Channel.CrossoverFilter;
using DalroVio.Audio.Common.DSP4.Operations.Output.Channel.LiveImpedance;
using DalroVio.Audio.Common.DSP4.Operations.Output.Channel.PeakLimiter;
using DalroVio.Audio.Common.DSP4.Operations.Output.Channel.PowerLimiter;
using DalroVio.Audio.Common.DSP4.ParameterClasses;
using DalroVio.Audio.Network.Protocols;
using DalroVio.Audio.Protocols.DSP4.Messages;
using DalroVio.Audio.Protocols.DSP4.Messages.Incoming.CRC;
using DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read;
using DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Input;
using DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.LitemodSoa;
using DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Output;
using DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Output.Channel;
using DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Output.Channel.LiveImpedance;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.LitemodSoa;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Output.Channel.LiveImpedance;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Output.Channel.PeakLimiter;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Output.Channel.PowerLimiter;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.LitemodSoa;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Output.Channel.PeakLimiter;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Output.Channel.PowerLimiter;
using DalroVio.Entities;
using DalroVio.Network;
using DalroVio.Network.Messages;

namespace DalroVio.Audio.Protocols.DSP4
{
    /// <summary>
    /// Handles conversion to/from network messages
    /// </summary>
    public partial class ProtocolHandler : IProtocolHandler
    {
        #region private functions

        #region outgoing

        /// <summary>
        /// Casts the command to SetLitemodSoaEnable and yields a write request that carries the
        /// Enable flag. Because this is an iterator, nothing runs until the sequence is enumerated,
        /// and every new enumeration gets a fresh message id from the context. A command of the
        /// wrong type throws InvalidCastException during enumeration, not when this method is
        /// called.
        /// </summary>
        private IEnumerable<OutgoingMessage> HandleSetLitemodSoaEnable(ConversionContext context, Command command)
        {
            // The id is obtained before the command is cast, so it is requested even when the cast
            // then fails.
            var messageId = context.GetUniqueMessageId();
            SetLitemodSoaEnable setLitemodSoaEnable = (SetLitemodSoaEnable)command;

            // The name is fully qualified because both the Outgoing.Read.LitemodSoa and
            // Outgoing.Write.LitemodSoa namespaces are imported and each has an
            // EnableLitemodSoaRequest; this one is the Write variant.
            yield return new Messages.Outgoing.Write.LitemodSoa.EnableLitemodSoaRequest(messageId, setLitemodSoaEnable.Enable);
        }

        /// <summary>
        /// The LitemodSoa read handlers ignore the command, and each yields a parameterless read
        /// request that carries only the new message id.
        /// </summary>
        private IEnumerable<OutgoingMessage> HandleGetLitemodSoaHiFreqLimiterTh(ConversionContext context, Command command)
        {
            var messageId = context.GetUniqueMessageId();

            // Qualified in the same way as the write request, so the Read namespace's type is the
            // one used.
            yield return new Messages.Outgoing.Read.LitemodSoa.HiFreqLimitLitemodSoaRequest(messageId);
        }

        /// <summary>
        /// Same pattern as the other reads: one message id, then one maximum-temperature read
        /// request.
        /// </summary>
        private IEnumerable<OutgoingMessage> HandleGetLitemodSoaTempLimiterMax(ConversionContext context, Command command)
        {
            var messageId = context.GetUniqueMessageId();

            yield return new Messages.Outgoing.Read.LitemodSoa.TmaxLitemodSoaRequest(messageId);
        }

        /// <summary>
        /// Yields the temperature-limit read request, which likewise carries only its message id.
        /// </summary>
        private IEnumerable<OutgoingMessage> HandleGetLitemodSoaTempLimiterLimit(ConversionContext context, Command command)
        {
            var messageId = context.GetUniqueMessageId();

            yield return new Messages.Outgoing.Read.LitemodSoa.TlimitLitemodSoaRequest(messageId);
        }

        /// <summary>
        /// Yields the current-limit threshold read request.
        /// </summary>
        private IEnumerable<OutgoingMessage> HandleGetLitemodSoaCurrentLimiter(ConversionContext context, Command command)
        {
            var messageId = context.GetUniqueMessageId();

            yield return new Messages.Outgoing.Read.LitemodSoa.CurrentLimitThLitemodSoaRequest(messageId);
        }

        /// <summary>
        /// Yields the clip threshold read request.
        /// </summary>
        private IEnumerable<OutgoingMessage> HandleGetLitemodSoaClipLimiter(ConversionContext context, Command command)
        {
            var messageId = context.GetUniqueMessageId();

            yield return new Messages.Outgoing.Read.LitemodSoa.ClipThLitemodSoaRequest(messageId);
        }

        /// <summary>
        /// This is the Read counterpart of the Write EnableLitemodSoaRequest used by
        /// HandleSetLitemodSoaEnable, so it asks for the state instead of setting it.
        /// </summary>
        private IEnumerable<OutgoingMessage> HandleGetLitemodSoaEnable(ConversionContext context, Command command)
        {
            var messageId = context.GetUniqueMessageId();

            yield return new Messages.Outgoing.Read.LitemodSoa.EnableLitemodSoaRequest(messageId);
        }

        #endregion

        #region incoming

        /// <summary>
        /// Every incoming handler shares this signature so it can be called the same way as the
        /// others; entity and outgoingMessage are accepted but not used here.
        /// </summary>
        private static IEnumerable<Operation> HandleUpdateNetworkParametersCrc(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            // The cast assumes the caller routed a NetworkParametersCrcResponse here; any other
            // type throws during enumeration.
            NetworkParametersCrcResponse message = (NetworkParametersCrcResponse)incomingMessage;

            // Passes the whole response to the operation rather than picking out fields.
            yield return new UpdateNetworkParametersCrc(message);
        }

        private static IEnumerable<Operation> HandleUpdateSystemParametersCrc(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            SystemParametersCrcResponse message = (SystemParametersCrcResponse)incomingMessage;

            yield return new UpdateSystemParametersCrc(message);
        }

        /// <summary>
        /// Only the discovery string and the serial number are carried into the operation; any
        /// other content of the response is dropped.
        /// </summary>
        private static IEnumerable<Operation> HandleUpdateDiscoveryInfo(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            DiscoveryInfoResponse message = (DiscoveryInfoResponse)incomingMessage;

            yield return new UpdateDiscoveryInfo(message.DiscoveryString, message.SerialNumber);
        }

        private static IEnumerable<Operation> HandleUpdateFirmwareInfo(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            FirmwareInfoResponse message = (FirmwareInfoResponse)incomingMessage;

            yield return new UpdateFirmwareInfo(message.FirmwareInfo);
        }

        /// <summary>
        /// Yields an UpdateFirmwarePart only when the reply's MessageId equals string.Empty; any
        /// other id, null included, gives the caller an empty sequence.
        /// </summary>
        private static IEnumerable<Operation> HandleUpdateFirmwarePart(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            // The cast through object lets the code go from the IncomingMessage type to
            // BaseIncomingMessage without a static type check; a reply that is not a
            // BaseIncomingMessage throws InvalidCastException here. The == comparison is ordinal
            // string equality.
            if (((BaseIncomingMessage)(object)incomingMessage).MessageId == string.Empty)
            {
                // The second cast happens only inside the branch, so replies with a non-empty id
                // are never checked against FirmwarePartResponse.
                FirmwarePartResponse message = (FirmwarePartResponse)incomingMessage;

                yield return new UpdateFirmwarePart(message);
            }
        }

        private static IEnumerable<Operation> HandleUpdateMacAddress(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            MacAddressResponse message = (MacAddressResponse)incomingMessage;

            yield return new UpdateMacAddress(message);
        }

        /// <summary>
        /// Wraps the meter reply whole in an UpdateMeters operation.
        /// </summary>
        private static IEnumerable<Operation> HandleUpdateMeters(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            MetersResponse message = (MetersResponse)incomingMessage;

            yield return new UpdateMeters(message);
        }

        private static IEnumerable<Operation> HandleUpdateNetworkParametersData(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            NetworkParametersDataResponse message = (NetworkParametersDataResponse)incomingMessage;

            yield return new UpdateNetworkParametersData(message);
        }

        /// <summary>
        /// Forwards the channel and its sample count, as reported by the device.
        /// </summary>
        private static IEnumerable<Operation> HandleLiveImpedanceNumberOfSamples(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            LiveImpedanceNumberOfSampleResponse message = (LiveImpedanceNumberOfSampleResponse)incomingMessage;

            yield return new UpdateLiveImpedanceNumberOfSamples(message.Channel, message.NumberOfSamples);
        }

        /// <summary>
        /// Forwards the channel and its mean impedance value without changing either.
        /// </summary>
        private static IEnumerable<Operation> HandleMeanImpedance(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            MeanImpedanceResponse message = (MeanImpedanceResponse)incomingMessage;

            yield return new UpdateMeanImpedance(message.Channel, message.MeanImpedance);
        }

        private static IEnumerable<Operation> HandleUpdateLiveImpedanceFrequencyArray(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            LiveImpedanceFrequencyArrayResponse message = (LiveImpedanceFrequencyArrayResponse)incomingMessage;

            // The count argument comes from the array itself, so count and data always agree. For
            // example, 64 frequencies give a count of 64. A null Frequencies array throws
            // NullReferenceException when the sequence is enumerated.
            yield return new UpdateLiveImpedanceFrequencyArray(message.Channel, message.Frequencies.Length, message.Frequencies);
        }

        private static IEnumerable<Operation> HandleUpdateLiveImpedanceModuleArray(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            LiveImpedanceModuleArrayResponse message = (LiveImpedanceModuleArrayResponse)incomingMessage;

            // Same length-from-array rule as the frequency array, applied to the module values.
            yield return new UpdateLiveImpedanceModuleArray(message.Channel, message.Modules.Length, message.Modules);
        }

        private static IEnumerable<Operation> HandleLiveImpedancePhaseArray(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            LiveImpedancePhaseArrayResponse message = (LiveImpedancePhaseArrayResponse)incomingMessage;

            // Same length-from-array rule as the frequency array, applied to the phase values.
            yield return new UpdateLiveImpedancePhaseArray(message.Channel, message.Phases.Length, message.Phases);
        }

        private static IEnumerable<Operation> HandleLiveImpedanceVarianceArray(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            LiveImpedanceVarianceArrayResponse message = (LiveImpedanceVarianceArrayResponse)incomingMessage;

            // Same length-from-array rule as the frequency array, applied to the variance values.
            yield return new UpdateLiveImpedanceVarianceArray(message.Channel, message.Variances.Length, message.Variances);
        }

        /// <summary>
        /// Wraps the settings reply whole; how its fields are applied is up to UpdateSettings.
        /// </summary>
        private static IEnumerable<Operation> HandleUpdateSettings(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            SettingsResponse message = (SettingsResponse)incomingMessage;

            yield return new UpdateSettings(message);
        }

        /// <summary>
        /// Wraps the status reply whole in an UpdateStatus operation.
        /// </summary>
        private static IEnumerable<Operation> HandleUpdateStatus(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            StatusResponse message = (StatusResponse)incomingMessage;

            yield return new UpdateStatus(message);
        }
        private static IEnumerable<Operation> HandleUpdateSystemParametersData(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            SystemParametersDataResponse message = (SystemParametersDataResponse)incomingMessage;

            yield return new UpdateSystemParametersData(message);
        }

        /// <summary>
        /// This handler is not an iterator: it returns null instead of an empty sequence. A caller
        /// that enumerates the result without checking for null throws NullReferenceException.
        /// </summary>
        private static IEnumerable<Operation> HandleUpdateWriteFirmwareCommand(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            return null;
        }

        /// <summary>
        /// Input-level handlers build operations with no preset or channel argument, unlike the
        /// output-channel handlers further down.
        /// </summary>
        private static IEnumerable<Operation> HandleUpdateInputEnableProcessing(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            InputEnableProcessingResponse message = (InputEnableProcessingResponse)incomingMessage;

            yield return new UpdateInputEnableProcessing(message.IsEnabled);
        }

        private static IEnumerable<Operation> HandleUpdateInputMuteAndPolarity(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            // The input mute and polarity are passed on together in one operation.
            InputMuteAndPolarityResponse message = (InputMuteAndPolarityResponse)incomingMessage;

            yield return new UpdateInputMuteAndPolarity(message.Mute, message.Polarity);
        }

        /// <summary>
        /// Output-channel handlers key the operation by preset and channel, so a reply updates one
        /// channel of one preset.
        /// </summary>
        private static IEnumerable<Operation> HandleUpdateChannelGain(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            ChannelGainResponse message = (ChannelGainResponse)incomingMessage;

            yield return new UpdateChannelGain(message.Preset, message.Channel, message.Value);
        }

        private static IEnumerable<Operation> HandleUpdateChannelDelay(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            ChannelDelayResponse message = (ChannelDelayResponse)incomingMessage;

            yield return new UpdateChannelDelay(message.Preset, message.Channel, message.Value);
        }

        /// <summary>
        /// The crossover reply's preset comes from PresetNumber, not Preset, and XOverFilter
        /// travels with the enable flag, type, frequency and slope.
        /// </summary>
        private static IEnumerable<Operation> HandleUpdateCrossoverFilter(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            CrossoverFilterResponse message = (CrossoverFilterResponse)incomingMessage;

            yield return new UpdateCrossoverFilter(message.PresetNumber, message.Channel, message.XOverFilter, message.IsEnabled, message.Type, message.Frequency, message.Slope);
        }

        /// <summary>
        /// The output-channel GainResponse is fully qualified because the Input namespace, also
        /// imported, has its own GainResponse. The reply's channel and gain go into the
        /// InputEqualizer UpdateGain operation.
        /// </summary>
        private static IEnumerable<Operation> HandleUpdateGain(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            Messages.Incoming.Read.Output.Channel.GainResponse message = (Messages.Incoming.Read.Output.Channel.GainResponse)incomingMessage;

            yield return new Audio.Common.Operations.InputEqualizer.UpdateGain(message.Channel, message.Gain);
        }

        /// <summary>
        /// The input GainResponse carries no channel, so only the gain value reaches
        /// UpdateInputGain.
        /// </summary>
        private static IEnumerable<Operation> HandleUpdateInputGain(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            Messages.Incoming.Read.Input.GainResponse message = (Messages.Incoming.Read.Input.GainResponse)incomingMessage;

            yield return new UpdateInputGain(message.Gain);
        }

        /// <summary>
        /// DelayResponse here is the input delay reply; the output channel delay reply is
        /// ChannelDelayResponse.
        /// </summary>
        private static IEnumerable<Operation> HandleUpdateInputDelay(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            DelayResponse message = (DelayResponse)incomingMessage;

            yield return new UpdateInputDelay(message.Delay);
        }

        /// <summary>
        /// Unlike the input mute handler, this one keys the operation by preset and channel.
        /// </summary>
        private static IEnumerable<Operation> HandleUpdateMuteAndPolarity(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            MuteAndPolarityResponse message = (MuteAndPolarityResponse)incomingMessage;

            yield return new UpdateMuteAndPolarity(message.Preset, message.Channel, message.Mute, message.Polarity);
        }

        private static IEnumerable<Operation> HandleUpdateParametricFilter(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            ParametricFilterResponse message = (ParametricFilterResponse)incomingMessage;

            // All eight filter fields pass through in the order the UpdateParametricFilter
            // constructor expects: enable, frequency, gain, Q, slope, type.
            yield return new UpdateParametricFilter(message.Preset, message.Channel, message.IsEnabled, message.Frequency, message.Gain, message.Q, message.Slope, message.Type);
        }

        private static IEnumerable<Operation> HandleUpdatePeakLimiter(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            PeakLimiterResponse message = (PeakLimiterResponse)incomingMessage;

            // Peak limiter fields pass through unchanged: enable, threshold, attack, decay and
            // mode.
            yield return new UpdatePeakLimiter(message.Preset, message.Channel, message.IsEnabled, message.Threshold, message.AttackTime, message.DecayTime, message.Mode);
        }

        private static IEnumerable<Operation> HandleUpdatePowerLimiter(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            PowerLimiterResponse message = (PowerLimiterResponse)incomingMessage;

            // On top of the peak limiter fields, the power limiter also passes the soft and
            // cross-limit enable flags, before the mode.
            yield return new UpdatePowerLimiter(message.Preset, message.Channel, message.IsEnabled, message.Threshold, message.AttackTime, message.DecayTime, message.SoftEnable, message.CrossLimEnable, message.Mode);
        }

        private static IEnumerable<Operation> HandleUpdateOutputDampingValues(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            OutputDampingValuesResponse message = (OutputDampingValuesResponse)incomingMessage;

            // The damping reply also uses PresetNumber rather than Preset for its preset.
            yield return new UpdateOutputDampingValues(message.PresetNumber, message.Channel, message.IsEnabled, message.Value);
        }

        private static IEnumerable<Operation> HandleUpdatePreOutEqCustomFilterParameters(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            PreOutEqCustomFilterParametersResponse message = (PreOutEqCustomFilterParametersResponse)incomingMessage;

            // The second constructor argument is passed as null; only the preset, the enable flag
            // and the tap count come from the response.
            yield return new UpdateCustomFilterParameters(message.Preset, null, message.IsEnabled, message.TapsCount);
        }

        private static IEnumerable<Operation> HandleUpdatePreOutEqGain(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            PreOutEqGainResponse message = (PreOutEqGainResponse)incomingMessage;

            // The pre-output EQ gain is keyed by preset alone, with no channel.
            yield return new UpdatePreOutEqGain(message.Preset, message.Gain);
        }

        private static IEnumerable<Operation> HandleUpdatePreOutEqDelay(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            PreOutEqDelayResponse message = (PreOutEqDelayResponse)incomingMessage;

            // The pre-output EQ delay is also keyed by preset alone, matching the gain handler
            // above.
            yield return new UpdatePreOutEqDelay(message.Preset, message.Delay);
        }
        #endregion incoming

        #endregion private functions
    }
}
