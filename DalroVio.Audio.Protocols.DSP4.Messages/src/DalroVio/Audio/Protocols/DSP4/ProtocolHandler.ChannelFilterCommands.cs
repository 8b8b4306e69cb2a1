using System;
using System.Collections.Generic;
using DalroVio.Audio.Common.Commands.CustomFilter;
using DalroVio.Audio.Common.Commands.Misc;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.Commands.CustomerSpare;
using DalroVio.Audio.Common.DSP4.Commands.Debug;
using DalroVio.Audio.Common.DSP4.Commands.OutputStruct.Set;
using DalroVio.Audio.Common.DSP4.Commands.Output.Channel;
using DalroVio.Audio.Common.DSP4.Commands.PreOutputEqualizerStruct.Set;
using DalroVio.Audio.Common.DSP4.MemoryMap;
using DalroVio.Audio.Common.Commands.KDSP.Channel;
using DalroVio.Audio.Network.Protocols;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Output.Channel;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Output.Channel.CrossoverFilter;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.CustomerSpare;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Output.Channel;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.OutputEqualizerStruct;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.PreOutputEqualizerStruct;
using DalroVio.Entities;
using DalroVio.Network;
using DalroVio.Network.Messages;
using DalroVio.Extensions;
using DalroVio.Audio.Common.Commands.KDSP;

namespace DalroVio.Audio.Protocols.DSP4
{
    /// <summary>
    /// Factory class for all DSP4 protocol message handlers.
    /// </summary>
    public partial class ProtocolHandler : IProtocolHandler
    {
        #region Debug

        /// <summary>
        /// Convert a DebugCommand to a set of outgoing messages
        /// </summary>
        /// <param name="context">Conversion context</param>
        /// <param name="command">DebugCommand</param>
        /// <returns>Set of outgoing messages</returns>
        private static IEnumerable<OutgoingMessage> HandleDebugCommand(ConversionContext context, Command command)
        {
            DebugCommand request = (DebugCommand)command;

            // A single request carries the command's message text unchanged.
            yield return new DebugCommandRequest(context.GetUniqueMessageId(), request.Message);
        }

        #endregion

        #region PreOutEq Common

        /// <summary>
        /// Convert a SetPreOutputTaps to a set of outgoing messages
        /// </summary>
        /// <param name="context">Conversion context</param>
        /// <param name="command">SetPreOutputTaps</param>
        /// <returns>Set of outgoing messages</returns>
        private static IEnumerable<OutgoingMessage> HandleSetPreOutputTaps(ConversionContext context, Command command)
        {
            // The cast throws InvalidCastException on enumeration if the dispatcher routes a
            // different command type here. The same applies to the cast at the top of every
            // handler in this class.
            var cmd = (SetPreOutputTaps)command;

            // An empty taps array yields no messages at all, so the enumeration is simply empty.
            if (cmd.Taps.Length > 0)
            {
                // Integer division gives the number of full 128-tap portions. For example, 300
                // taps give 2 full portions covering taps 0 to 255.
                int numberOfPortions = cmd.Taps.Length / 128;

                // Portion indexes start at 0 and are sent in ascending order, so portion i always
                // begins at tap offset i * 128.
                for (int i = 0; i < numberOfPortions; i++)
                {
                    double[] portion = cmd.Taps.ToSubArray(i * 128, 128);

                    yield return new SetPreOutputTapsRequest(context.GetUniqueMessageId(), cmd.Preset, i, portion);
                }

                // The remainder after the full portions goes out as one final, shorter portion.
                // Its index equals numberOfPortions, so it carries on the sequence. With 300 taps
                // the remainder is 44 and goes out as portion 2. When the length is an exact
                // multiple of 128, say 256, the remainder is 0 and no extra portion is sent.
                if (cmd.Taps.Length - (numberOfPortions * 128) > 0)
                {
                    double[] portion = cmd.Taps.ToSubArray(numberOfPortions * 128);

                    yield return new SetPreOutputTapsRequest(context.GetUniqueMessageId(), cmd.Preset, numberOfPortions, portion);
                }
            }
        }

        #endregion

        #region OuptEq Common

        /// <summary>
        /// Convert a SetOutputTaps to a set of outgoing messages
        /// </summary>
        /// <param name="context">Conversion context</param>
        /// <param name="command">SetOutputTaps</param>
        /// <returns>Set of outgoing messages</returns>
        private static IEnumerable<OutgoingMessage> HandleSetOutputTaps(ConversionContext context, Command command)
        {
            var cmd = (SetOutputTaps)command;

            if (cmd.Taps.Length > 0)
            {
                // Same split as the pre-output taps, but every portion also carries the channel.
                // 128 taps give one full portion and no remainder. 129 taps give portion 0 with
                // 128 taps and portion 1 with 1 tap.
                int numberOfPortions = cmd.Taps.Length / 128;

                for (int i = 0; i < numberOfPortions; i++)
                {
                    double[] portion = cmd.Taps.ToSubArray(i * 128, 128);

                    yield return new SetOutputTapsRequest(context.GetUniqueMessageId(), cmd.Preset, cmd.Channel, i, portion);
                }

                // This final partial portion is indexed numberOfPortions, directly after the last
                // full portion.
                if (cmd.Taps.Length - (numberOfPortions * 128) > 0)
                {
                    double[] portion = cmd.Taps.ToSubArray(numberOfPortions * 128);

                    yield return new SetOutputTapsRequest(context.GetUniqueMessageId(), cmd.Preset, cmd.Channel, numberOfPortions, portion);
                }
            }
        }

        #endregion

        #region Channels

        /// <summary>
        /// Convert a SetCustomFilter command to a set of outgoing messages
        /// </summary>
        /// <param name="context">Conversion context</param>
        /// <param name="command">SetCustomFilter</param>
        /// <returns>Set of outgoing messages</returns>
        private static IEnumerable<OutgoingMessage> HandleOutputChannelSetCustomFilter(ConversionContext context, Command command)
        {
            // Custom filter writes always target the BQCurrent preset cast to PresetNumberEnum.
            // The command's own preset, if it has one, is not used here.
            var cmd = (SetCustomFilter)command;

            // The enable flag is optional. When it is null, only the length and the taps are sent
            // and the enabled state is left out of the output. When it is present, its message is
            // always yielded first.
            if (cmd.IsEnabled.HasValue == true)
            {
                yield return new CustomFilterEnableRequest(context.GetUniqueMessageId(), (PresetNumberEnum)Channel.PresetId.BQCurrent, cmd.Channel, cmd.IsEnabled.Value);
            }

            // The taps length is always sent, even for an empty array, and always before any
            // portion. With zero taps this length message is the last one yielded.
            yield return new CustomFilterTapsLengthRequest(context.GetUniqueMessageId(), (PresetNumberEnum)Channel.PresetId.BQCurrent, cmd.Channel, cmd.Taps.Length);

            if (cmd.Taps.Length > 0)
            {
                // The portions follow the same 128-tap split as the other taps handlers. For
                // example, 1000 taps give 7 full portions (896 taps) and a final portion 7 holding
                // 104 taps.
                int numberOfPortions = cmd.Taps.Length / 128;

                for (int i = 0; i < numberOfPortions; i++)
                {
                    double[] portion = cmd.Taps.ToSubArray(i * 128, 128);

                    yield return new DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.CustomFilterTapsPortionRequest(context.GetUniqueMessageId(), (PresetNumberEnum)Channel.PresetId.BQCurrent, cmd.Channel, i, portion);
                }

                // The remainder portion is indexed numberOfPortions, so the indexes stay
                // contiguous from 0.
                if (cmd.Taps.Length - (numberOfPortions * 128) > 0)
                {
                    double[] portion = cmd.Taps.ToSubArray(numberOfPortions * 128);

                    yield return new DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.CustomFilterTapsPortionRequest(context.GetUniqueMessageId(), (PresetNumberEnum)Channel.PresetId.BQCurrent, cmd.Channel, numberOfPortions, portion);
                }
            }
        }

        /// <summary>
        /// Convert a SetCustomerSpareArea to a set of outgoing messages.
        /// </summary>
        /// <param name="context">Conversion context</param>
        /// <param name="command">SetCustomerSpareArea</param>
        /// <returns>Set of outgoing messages</returns>
        private static IEnumerable<OutgoingMessage> HandleCustomerSpareArea(ConversionContext context, Command command)
        {
            var cmd = (SetCustomerSpareArea)command;

            if (cmd.Data.Length > CustomerSpareArea.Area_Size)
            {
                throw new Exception("Customer spare area data over the maximum allowed size");
            }

            // The data is sent whole in one request. It is not split into portions like the taps.
            yield return new SetCustomerSpareAreaRequest(context.GetUniqueMessageId(), cmd.Data);
        }

        /// <summary>
        /// Convert a GetCustomerSpareArea to a set of dsp packets
        /// </summary>
        /// <param name="context">Conversion context</param>
        /// <param name="command">GetCustomerSpareArea</param>
        /// <returns>Set of dsp packets</returns>
        private static IEnumerable<OutgoingMessage> HandleGetCustomerSpareArea(ConversionContext context, Command command)
        {
            var cmd = (GetCustomerSpareArea)command;

            yield break;
        }

        /// <summary>
        /// Convert a SetChannelDelay command to a set of outgoing messages
        /// </summary>
        /// <param name="context">Conversion context</param>
        /// <param name="command">SetChannelDelay</param>
        /// <returns>Set of outgoing messages</returns>
        private static IEnumerable<OutgoingMessage> HandleOutputChannelSetChannelDelay(ConversionContext context, Command command)
        {
            var cmd = (SetDelay)command;
            // One message per call, written to the BQCurrent preset for the given channel.
            yield return new Messages.Outgoing.Write.Output.Channel.ChannelDelayRequest(context.GetUniqueMessageId(), (PresetNumberEnum)Channel.PresetId.BQCurrent, cmd.Channel, cmd.Value);
        }

        /// <summary>
        /// Convert a SetChannelDampingFactor command to a set of outgoing messages
        /// </summary>
        /// <param name="context">Conversion context</param>
        /// <param name="command">SetDampingFactor</param>
        /// <returns>Set of outgoing messages</returns>
        private static IEnumerable<OutgoingMessage> HandleOutputChannelSetDampingFactor(ConversionContext context, Command command)
        {
            var cmd = (SetDampingFactor)command;
            yield return new DampingFactorRequest(context.GetUniqueMessageId(), (PresetNumberEnum)Channel.PresetId.BQCurrent, cmd.Channel, cmd.Value);
        }

        /// <summary>
        /// Convert a SetDampingMode command to a set of outgoing messages
        /// </summary>
        /// <param name="context">Conversion context</param>
        /// <param name="command">SetDampingMode</param>
        /// <returns>Set of outgoing messages</returns>
        private static IEnumerable<OutgoingMessage> HandleOutputChannelSetDampingMode(ConversionContext context, Command command)
        {
            var cmd = (SetDampingMode)command;
            // The device flag is true for every mode except Processing.SimulatedDamping. Any new
            // Processing value added later will therefore also map to true.
            yield return new DampingModeRequest(context.GetUniqueMessageId(), (PresetNumberEnum)Channel.PresetId.BQCurrent, cmd.Channel, cmd.Mode != Processing.SimulatedDamping);
        }

        /// <summary>
        /// Convert a GetCustomFilterParameters command to a set of dsp packets
        /// </summary>
        /// <param name="context">Conversion context</param>
        /// <param name="command">GetCustomFilterParameters</param>
        /// <returns>Set of dsp packets</returns>
        private static IEnumerable<OutgoingMessage> HandleOutputChannelGetCustomFilterParameters(ConversionContext context, Command command)
        {
            // The fully qualified name picks the DSP4 output-channel GetCustomFilterParameters,
            // not the one in the Common.Commands.CustomFilter namespace. That other type is
            // handled by HandleGetCustomFilterParameters below.
            var request = (DalroVio.Audio.Common.DSP4.Commands.Output.Channel.GetCustomFilterParameters)command;

            // The preset and channel come from the command itself, unlike the setters in this
            // class, which force BQCurrent.
            yield return new CustomFilterParametersRequest(context.GetUniqueMessageId(), request.presetNumber, request.dSPChannelIdentifier);
        }

        /// <summary>
        /// Convert a GetCustomFilterTapsPortion command to a set of dsp packets
        /// </summary>
        /// <param name="context">Conversion context</param>
        /// <param name="command">GetCustomFilterTapsPortion</param>
        /// <returns>Set of dsp packets</returns>
        private static IEnumerable<OutgoingMessage> HandleOutputChannelGetCustomFilterTaps(ConversionContext context, Command command)
        {
            var request = (GetCustomFilterTapsPortion)command;
            // Each read request asks for one portion. The caller chooses portionNumber and
            // tapsCount, and no splitting happens here.
            yield return new DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Output.Channel.CustomFilterTapsPortionRequest(context.GetUniqueMessageId(), request.presetNumber, request.dSPChannelIdentifier, request.portionNumber, request.tapsCount);
        }

        /// <summary>
        /// Convert a GetMuteAndPolarity command to a set of dsp packets
        /// </summary>
        /// <param name="context">Conversion context</param>
        /// <param name="command">GetMuteAndPolarity</param>
        /// <returns>Set of dsp packets</returns>
        private static IEnumerable<OutgoingMessage> HandleOutputChannelGetMuteAndPolarity(ConversionContext context, Command command)
        {
            var request = (GetMuteAndPolarity)command;

            yield return new DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Output.Channel.MuteAndPolarityRequest(context.GetUniqueMessageId(), request.presetNumber, request.dSPChannelIdentifier);
        }

        /// <summary>
        /// Convert a GetOutputDampingValues command to a set of dsp packets
        /// </summary>
        /// <param name="context">Conversion context</param>
        /// <param name="command">GetOutputDampingValues</param>
        /// <returns>Set of dsp packets</returns>
        private static IEnumerable<OutgoingMessage> HandleOutputChannelGetOutputDampingValues(ConversionContext context, Command command)
        {
            var request = (GetOutputDampingValues)command;

            yield return new OutputDampingValuesRequest(context.GetUniqueMessageId(), request.presetNumber, request.dSPChannelIdentifier);
        }

        /// <summary>
        /// Convert a GetParametricFilter command to a set of dsp packets
        /// </summary>
        /// <param name="context">Conversion context</param>
        /// <param name="command">GetParametricFilter</param>
        /// <returns>Set of dsp packets</returns>
        private static IEnumerable<OutgoingMessage> HandleOutputChannelGetParametricFilter(ConversionContext context, Command command)
        {
            var request = (GetParametricFilter)command;

            // The constant 16 is always passed for the parametric filter read, whatever the
            // command holds.
            yield return new ParametricFilterRequest(context.GetUniqueMessageId(), request.PresetNumber, request.ChannelIdentifier, 16);
        }

        /// <summary>
        /// Convert a SetChannelGain command to a set of outgoing messages
        /// </summary>
        /// <param name="context">Conversion context</param>
        /// <param name="command">SetChannelGain</param>
        /// <returns>Set of outgoing messages</returns>
        private static IEnumerable<OutgoingMessage> HandleOutputChannelSetChannelGain(ConversionContext context, Command command)
        {
            var request = (SetChannelGain)command;

            // The preset comes from the command here, whereas the delay, damping and filter
            // setters always use BQCurrent.
            yield return new Messages.Outgoing.Write.Output.Channel.ChannelGainRequest(context.GetUniqueMessageId(), request.PresetNumber, request.Channel, request.Value);
        }

        /// <summary>
        /// Convert a SetChannelGain2 command to a set of outgoing messages
        /// </summary>
        /// <param name="context">Conversion context</param>
        /// <param name="command">SetChannelGain2</param>
        /// <returns>Set of outgoing messages</returns>
        private static IEnumerable<OutgoingMessage> HandleOutputChannelSetChannelGain2(ConversionContext context, Command command)
        {
            var request = (SetChannelGain2)command;

            yield return new ChannelGain2Request(context.GetUniqueMessageId(), request.PresetNumber, request.Channel, request.Value);
        }

        /// <summary>
        /// Convert a SetGain command to a set of outgoing messages
        /// </summary>
        /// <param name="context">Conversion context</param>
        /// <param name="command">SetGain</param>
        /// <returns>Set of outgoing messages</returns>
        private static IEnumerable<OutgoingMessage> HandleOutputChannelSetGain(ConversionContext context, Command command)
        {
            // SetGain exists in several namespaces. This one is the DSP4 output-channel parametric
            // filter SetGain, sent as a Write.Output.Channel.GainRequest that carries the
            // command's preset and index.
            var request = (DalroVio.Audio.Common.DSP4.Commands.Output.Channel.ParametricFilter.SetGain)command;

            yield return new DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Output.Channel.GainRequest(context.GetUniqueMessageId(), request.Preset, request.Channel, request.Index, request.Value);
        }

        #endregion

        #region Parametric Filter

        /// <summary>
        /// Convert a SetEnable command to a set of outgoing messages
        /// </summary>
        /// <param name="context">Conversion context</param>
        /// <param name="command">SetParametricFilterParameter</param>
        /// <returns>Set of outgoing messages</returns>
        private static IEnumerable<OutgoingMessage> HandleOutputChannelParametricFilterSetEnable(ConversionContext context, Command command)
        {
            var request = (DalroVio.Audio.Common.Commands.KDSP.Channel.ParametricFilter.SetEnable)command;

            // Parametric filter setters take their commands from the KDSP namespace and always
            // write to the BQCurrent preset. Index selects the filter band within the channel.
            yield return new DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Output.Channel.ParametricFilter.EnableRequest(context.GetUniqueMessageId(), (PresetNumberEnum)Channel.PresetId.BQCurrent, request.Channel, request.Index, request.IsEnabled);
        }

        /// <summary>
        /// Convert a SetFrequency command to a set of outgoing messages
        /// </summary>
        /// <param name="context">Conversion context</param>
        /// <param name="command">SetParametricFilterParameter</param>
        /// <returns>Set of outgoing messages</returns>
        private static IEnumerable<OutgoingMessage> HandleOutputChannelParametricFilterSetFrequency(ConversionContext context, Command command)
        {
            var request = (DalroVio.Audio.Common.Commands.KDSP.Channel.ParametricFilter.SetFrequency)command;

            yield return new DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Output.Channel.ParametricFilter.FrequencyRequest(context.GetUniqueMessageId(), (PresetNumberEnum)Channel.PresetId.BQCurrent, request.Channel, request.Index, request.Value);
        }

        /// <summary>
        /// Convert a SetQ command to a set of outgoing messages
        /// </summary>
        /// <param name="context">Conversion context</param>
        /// <param name="command">SetParametricFilterParameter</param>
        /// <returns>Set of outgoing messages</returns>
        private static IEnumerable<OutgoingMessage> HandleOutputChannelParametricFilterSetQ(ConversionContext context, Command command)
        {
            var request = (DalroVio.Audio.Common.Commands.KDSP.Channel.ParametricFilter.SetQ)command;

            yield return new DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Output.Channel.ParametricFilter.QRequest(context.GetUniqueMessageId(), (PresetNumberEnum)Channel.PresetId.BQCurrent, request.Channel, request.Index, request.Value);
        }

        /// <summary>
        /// Convert a SetGain command to a set of outgoing messages
        /// </summary>
        /// <param name="context">Conversion context</param>
        /// <param name="command">SetParametricFilterParameter</param>
        /// <returns>Set of outgoing messages</returns>
        private static IEnumerable<OutgoingMessage> HandleOutputChannelParametricFilterSetGain(ConversionContext context, Command command)
        {
            var request = (DalroVio.Audio.Common.Commands.KDSP.Channel.ParametricFilter.SetGain)command;

            // This is distinct from HandleOutputChannelSetGain. Here the KDSP parametric SetGain
            // goes to the ParametricFilter.GainRequest and the preset is forced to BQCurrent.
            yield return new DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Output.Channel.ParametricFilter.GainRequest(context.GetUniqueMessageId(), (PresetNumberEnum)Channel.PresetId.BQCurrent, request.Channel, request.Index, request.Value);
        }

        /// <summary>
        /// Convert a SetType command to a set of outgoing messages
        /// </summary>
        /// <param name="context">Conversion context</param>
        /// <param name="command">SetParametricFilterParameter</param>
        /// <returns>Set of outgoing messages</returns>
        private static IEnumerable<OutgoingMessage> HandleOutputChannelParametricFilterSetType(ConversionContext context, Command command)
        {
            var request = (DalroVio.Audio.Common.Commands.KDSP.Channel.ParametricFilter.SetType)command;

            yield return new DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Output.Channel.ParametricFilter.TypeRequest(context.GetUniqueMessageId(), (PresetNumberEnum)Channel.PresetId.BQCurrent, request.Channel, request.Index, request.Type);
        }

        /// <summary>
        /// Convert a SetSlope command to a set of outgoing messages
        /// </summary>
        /// <param name="context">Conversion context</param>
        /// <param name="command">SetParametricFilterParameter</param>
        /// <returns>Set of outgoing messages</returns>
        private static IEnumerable<OutgoingMessage> HandleOutputChannelParametricFilterSetSlope(ConversionContext context, Command command)
        {
            var request = (DalroVio.Audio.Common.Commands.KDSP.Channel.ParametricFilter.SetSlope)command;

            yield return new DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Output.Channel.ParametricFilter.SlopeRequest(context.GetUniqueMessageId(), (PresetNumberEnum)Channel.PresetId.BQCurrent, request.Channel, request.Index, request.Value);
        }

        #endregion

        #region Crossover Filter

        /// <summary>
        /// Convert a GetCrossoverFilter to a set of outgoing messages
        /// </summary>
        /// <param name="context">Conversion context</param>
        /// <param name="command">GetCrossoverFilter</param>
        /// <returns>Set of outgoing messages</returns>
        private static IEnumerable<OutgoingMessage> HandleOutputChannelCrossoverFilterGetCrossoverFilter(ConversionContext context, Command command)
        {
            var request = (DalroVio.Audio.Common.DSP4.Commands.Output.Channel.CrossoverFilter.GetCrossoverFilter)command;

            // The crossover read uses the preset from the command and passes XOverFilter through
            // to select which crossover filter is requested.
            yield return new CrossoverFilterRequest(context.GetUniqueMessageId(), request.PresetNumber, request.Channel, request.XOverFilter);
        }

        /// <summary>
        /// Convert a SetAlignment command to a set of outgoing messages
        /// </summary>
        /// <param name="context">Conversion context</param>
        /// <param name="command">SetCrossoverParameter</param>
        /// <returns>Set of outgoing messages</returns>
        private static IEnumerable<OutgoingMessage> HandleOutputChannelCrossoverFilterSetAlignment(ConversionContext context, Command command)
        {
            var request = (DalroVio.Audio.Common.Commands.KDSP.Channel.CrossoverFilter.SetAlignment)command;

            // Crossover setters, like the parametric ones, always target BQCurrent regardless of
            // the command's content.
            yield return new DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Output.Channel.CrossoverFilter.AlignmentRequest(context.GetUniqueMessageId(), (PresetNumberEnum)Channel.PresetId.BQCurrent, request.Channel, request.Index, request.Alignment);
        }

        /// <summary>
        /// Convert a SetEnable command to a set of outgoing messages
        /// </summary>
        /// <param name="context">Conversion context</param>
        /// <param name="command">SetCrossoverParameter</param>
        /// <returns>Set of outgoing messages</returns>
        private static IEnumerable<OutgoingMessage> HandleOutputChannelCrossoverFilterSetEnable(ConversionContext context, Command command)
        {
            var request = (DalroVio.Audio.Common.Commands.KDSP.Channel.CrossoverFilter.SetEnable)command;

            yield return new DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Output.Channel.CrossoverFilter.EnableRequest(context.GetUniqueMessageId(), (PresetNumberEnum)Channel.PresetId.BQCurrent, request.Channel, request.Index, request.IsEnabled);
        }

        /// <summary>
        /// Convert a SetFrequency command to a set of outgoing messages
        /// </summary>
        /// <param name="context">Conversion context</param>
        /// <param name="command">SetCrossoverParameter</param>
        /// <returns>Set of outgoing messages</returns>
        private static IEnumerable<OutgoingMessage> HandleOutputChannelCrossoverFilterSetFrequency(ConversionContext context, Command command)
        {
            var request = (DalroVio.Audio.Common.Commands.KDSP.Channel.CrossoverFilter.SetFrequency)command;

            yield return new DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Output.Channel.CrossoverFilter.FrequencyRequest(context.GetUniqueMessageId(), (PresetNumberEnum)Channel.PresetId.BQCurrent, request.Channel, request.Index, request.Value);
        }

        /// <summary>
        /// Convert a SetSlope command to a set of outgoing messages
        /// </summary>
        /// <param name="context">Conversion context</param>
        /// <param name="command">SetCrossoverParameter</param>
        /// <returns>Set of outgoing messages</returns>
        private static IEnumerable<OutgoingMessage> HandleOutputChannelCrossoverFilterSetSlope(ConversionContext context, Command command)
        {
            var request = (DalroVio.Audio.Common.Commands.KDSP.Channel.CrossoverFilter.SetSlope)command;

            yield return new DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Output.Channel.CrossoverFilter.SlopeRequest(context.GetUniqueMessageId(), (PresetNumberEnum)Channel.PresetId.BQCurrent, request.Channel, request.Index, request.Value);
        }

        #endregion

        #region Output_Backward_Compatibility
        /// <summary>
        /// These handlers serve older command types. This one takes only a channel and always reads
        /// from the BQCurrent preset.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleGetCustomFilterParameters(ConversionContext context, Command command)
        {
            var request = (DalroVio.Audio.Common.Commands.CustomFilter.GetCustomFilterParameters)command;

            // The same CustomFilterParametersRequest is built as in the DSP4 handler, but the
            // preset is fixed to BQCurrent instead of coming from the command.
            yield return new CustomFilterParametersRequest(context.GetUniqueMessageId(), (PresetNumberEnum)Channel.PresetId.BQCurrent, request.Channel);
        }

        private static IEnumerable<OutgoingMessage> HandlePreOutEqGetCustomFilterTaps(ConversionContext context, Command command)
        {
            var request = (GetPreOutEqCustomFilterTapsPortion)command;
            // A single portion read of the pre-output equalizer custom filter. It has no channel
            // argument, since that filter is not per channel.
            yield return new DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Output.Channel.PreOutEqCustomFilterTapsPortionRequest(context.GetUniqueMessageId(), request.presetNumber, request.portionNumber, request.tapsCount);
        }

        private static IEnumerable<OutgoingMessage> HandleOutputChannelSetMuteAndPolarity(ConversionContext context, Command command)
        {
            var request = (SetMuteAndPolarity)command;

            // Mute and polarity go out together in one request, with the preset taken from the
            // command.
            yield return new DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Output.Channel.MuteAndPolarityRequest(context.GetUniqueMessageId(), request.Preset, request.Channel, request.Mute, request.Polarity);
        }

        private static IEnumerable<OutgoingMessage> HandleSetPreOutEqCustomFilter(ConversionContext context, Command command)
        {
            var cmd = (SetPreOutEqCustomFilter)command;

            // As with the channel custom filter, the enable message is optional and, when present,
            // always comes first.
            if (cmd.IsEnabled.HasValue == true)
            {
                yield return new PreOutEqCustomFilterEnableRequest(context.GetUniqueMessageId(), (PresetNumberEnum)Channel.PresetId.BQCurrent, cmd.IsEnabled.Value);
            }

            // The length is always sent before the taps, even when there are none. This pre-output
            // variant carries no channel.
            yield return new PreOutEqCustomFilterTapsLengthRequest(context.GetUniqueMessageId(), (PresetNumberEnum)Channel.PresetId.BQCurrent, cmd.Taps.Length);

            if (cmd.Taps.Length > 0)
            {
                // The split is the same as in the other taps handlers: 200 taps give portion 0
                // with 128 taps and portion 1 with 72 taps.
                int numberOfPortions = cmd.Taps.Length / 128;

                for (int i = 0; i < numberOfPortions; i++)
                {
                    double[] portion = cmd.Taps.ToSubArray(i * 128, 128);

                    yield return new DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.PreOutEqCustomFilterTapsPortionRequest(context.GetUniqueMessageId(), (PresetNumberEnum)Channel.PresetId.BQCurrent, i, portion);
                }

                // The final partial portion takes index numberOfPortions, continuing directly
                // after the last full portion.
                if (cmd.Taps.Length - (numberOfPortions * 128) > 0)
                {
                    double[] portion = cmd.Taps.ToSubArray(numberOfPortions * 128);

                    yield return new DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.PreOutEqCustomFilterTapsPortionRequest(context.GetUniqueMessageId(), (PresetNumberEnum)Channel.PresetId.BQCurrent, numberOfPortions, portion);
                }
            }
        }
        #endregion
    }
}
