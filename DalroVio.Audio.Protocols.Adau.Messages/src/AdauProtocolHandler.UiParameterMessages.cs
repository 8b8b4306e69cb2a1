/*
 * Converts UI-level commands for limiters, EQ filters and a tone generator into ADAU
 * SetUiParameterRequest messages. Each converter casts the generic Command to its own command type
 * and copies the values into a parameters object, narrowing them to float. It encodes that object
 * into a memory stream and wraps the bytes in one request. The request carries the remote entity's
 * protocol id, a message id from the context, and the command's module id and parameter offset.
 * Because these are iterators, nothing runs until the result is enumerated. A command of the wrong
 * type or a null context yields an empty sequence instead of throwing.
 */
using System.Collections.Generic;
using System.IO;
using DalroVio.Entities;
using DalroVio.Network;
using DalroVio.Network.Messages;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Common.Adau.Commands.Base;
using DalroVio.Audio.Common.Adau.Commands.UI;
using DalroVio.Audio.Protocols.Adau.Messages.Incoming;
using DalroVio.Audio.Protocols.Adau.Messages.Outgoing;

namespace DalroVio.Audio.Protocols.Adau
{
    /// <summary>
    /// A class to encode Commands into ADAU protocol and decode ADAU protocol responses into Responses
    /// </summary>
    public partial class AdauProtocolHandler : IProtocolHandler
    {
        /// <summary>
        /// The limiter's filter uses the same ParametricFilterParameters payload as the input and
        /// output EQ filters, so all three produce identically shaped bytes.
        /// </summary>
        private static IEnumerable<OutgoingMessage> SetFdLimiterFilterUiParameters(Command command, AdauConversionContext context)
        {
            // The as-cast gives null for any other command type, which the next check turns into
            // an empty sequence rather than an InvalidCastException.
            var setFdLimiterFilterUiParameters = command as SetFdLimiterFilterUiParameters;

            // In an iterator this check runs on the first MoveNext, not when the method is called,
            // so a null context surfaces only as zero messages at enumeration time.
            if (setFdLimiterFilterUiParameters == null || context == null)
                yield break;
            
            // The float casts round away any precision a float cannot hold. Frequency, gain, Q and
            // slope therefore reach the device at single precision.
            var parametricFilterParameters = new ParametricFilterParameters
            {
                Frequency = (float) setFdLimiterFilterUiParameters.Frequency,
                Gain = (float) setFdLimiterFilterUiParameters.Gain,
                IsEnabled = setFdLimiterFilterUiParameters.IsEnabled,
                Q = (float) setFdLimiterFilterUiParameters.Q,
                Slope = (float) setFdLimiterFilterUiParameters.Slope,
                Type = setFdLimiterFilterUiParameters.Type
            };
            // The stream is disposed when the iterator finishes or its enumerator is disposed.
            // ToArray runs before the yield, so the message keeps its own byte copy.
            using var msParametricFilterParameters = new MemoryStream();
            parametricFilterParameters.Encode(msParametricFilterParameters);

            // The ushort cast wraps any offset outside 0 to 65535 in an unchecked context; for
            // example, 70000 becomes 4464. The context is asked for a message id each time the
            // sequence is enumerated, so enumerating twice builds two requests.
            var msg = new SetUiParameterRequest(
                context.RemoteEntity.ProtocolId,
                context.GetUniqueMessageId(),
                setFdLimiterFilterUiParameters.ModuleId,
                msParametricFilterParameters.ToArray(),
                (ushort) setFdLimiterFilterUiParameters.ParameterOffset);

            // Exactly one message is produced per valid command.
            yield return msg;
        }

        /// <summary>
        /// Builds a limiter payload rather than a filter payload, with attack, hold and release
        /// times plus a threshold, sent to the module and offset named by the command.
        /// </summary>
        private static IEnumerable<OutgoingMessage> SetFdLimiterUiParameters(Command command, AdauConversionContext context)
        {
            var setFdLimiterUiParameters = command as SetFdLimiterUiParameters;

            if (setFdLimiterUiParameters == null || context == null)
                yield break;

            // This is the only converter that passes a constructor argument to its parameters
            // object. It is fixed at true, so the command cannot change it.
            var fdLimiterParameters = new FdLimiterParameters(true)
            {
                AttackTime = (float) setFdLimiterUiParameters.AttackTime,
                HoldTime = (float) setFdLimiterUiParameters.HoldTime,
                IsEnabled = setFdLimiterUiParameters.IsEnabled,
                ReleaseTime = (float) setFdLimiterUiParameters.ReleaseTime,
                Threshold = (float) setFdLimiterUiParameters.Threshold
            };
            using var msFdLimiterParameters = new MemoryStream();
            fdLimiterParameters.Encode(msFdLimiterParameters);

            var msg = new SetUiParameterRequest(
                context.RemoteEntity.ProtocolId,
                context.GetUniqueMessageId(),
                setFdLimiterUiParameters.ModuleId,
                msFdLimiterParameters.ToArray(),
                (ushort) setFdLimiterUiParameters.ParameterOffset);

            yield return msg;
        }

        private static IEnumerable<OutgoingMessage> SetInputEqFilterUiParameters(Command command, AdauConversionContext context)
        {
            // Identical to the limiter-filter path except for the command type being cast.
            var setInputEqFilterUiParameters = command as SetInputEqFilterUiParameters;

            if (setInputEqFilterUiParameters == null || context == null)
                yield break;

            var parametricFilterParameters = new ParametricFilterParameters
            {
                Frequency = (float) setInputEqFilterUiParameters.Frequency,
                Gain = (float) setInputEqFilterUiParameters.Gain,
                IsEnabled = setInputEqFilterUiParameters.IsEnabled,
                Q = (float) setInputEqFilterUiParameters.Q,
                Slope = (float) setInputEqFilterUiParameters.Slope,
                Type = setInputEqFilterUiParameters.Type
            };
            using var msParametricFilterParameters = new MemoryStream();
            parametricFilterParameters.Encode(msParametricFilterParameters);

            var msg = new SetUiParameterRequest(
                context.RemoteEntity.ProtocolId,
                context.GetUniqueMessageId(),
                setInputEqFilterUiParameters.ModuleId,
                msParametricFilterParameters.ToArray(),
                (ushort) setInputEqFilterUiParameters.ParameterOffset);

            yield return msg;
        }

        private static IEnumerable<OutgoingMessage> SetOutputEqFilterUiParameters(Command command, AdauConversionContext context)
        {
            // Identical to the input EQ path, and the payload layout is shared. Only the module id
            // and offset in the command tell input and output EQ apart on the wire.
            var setOutputEqFilterUiParameters = command as SetOutputEqFilterUiParameters;

            if (setOutputEqFilterUiParameters == null || context == null)
                yield break;

            var parametricFilterParameters = new ParametricFilterParameters
            {
                Frequency = (float) setOutputEqFilterUiParameters.Frequency,
                Gain = (float) setOutputEqFilterUiParameters.Gain,
                IsEnabled = setOutputEqFilterUiParameters.IsEnabled,
                Q = (float) setOutputEqFilterUiParameters.Q,
                Slope = (float) setOutputEqFilterUiParameters.Slope,
                Type = setOutputEqFilterUiParameters.Type
            };
            using var msParametricFilterParameters = new MemoryStream();
            parametricFilterParameters.Encode(msParametricFilterParameters);

            var msg = new SetUiParameterRequest(
                context.RemoteEntity.ProtocolId,
                context.GetUniqueMessageId(),
                setOutputEqFilterUiParameters.ModuleId,
                msParametricFilterParameters.ToArray(),
                (ushort) setOutputEqFilterUiParameters.ParameterOffset);

            yield return msg;
        }

        private static IEnumerable<OutgoingMessage> SetPeakLimiterUiParameters(Command command, AdauConversionContext context)
        {
            var setPeakLimiterUiParameters = command as SetPeakLimiterUiParameters;

            if (setPeakLimiterUiParameters == null || context == null)
                yield break;

            // The peak limiter payload has hold, release, threshold and enable but no attack time,
            // unlike the FD limiter payload above.
            var peakLimiterParameters = new PeakLimiterParameters
            {
                HoldTime = (float) setPeakLimiterUiParameters.HoldTime,
                IsEnabled = setPeakLimiterUiParameters.IsEnabled,
                ReleaseTime = (float) setPeakLimiterUiParameters.ReleaseTime,
                Threshold = (float) setPeakLimiterUiParameters.Threshold
            };
            using var msPeakLimiterParameters = new MemoryStream();
            peakLimiterParameters.Encode(msPeakLimiterParameters);

            var msg = new SetUiParameterRequest(
                context.RemoteEntity.ProtocolId,
                context.GetUniqueMessageId(),
                setPeakLimiterUiParameters.ModuleId,
                msPeakLimiterParameters.ToArray(),
                (ushort) setPeakLimiterUiParameters.ParameterOffset);

            yield return msg;
        }

        private static IEnumerable<OutgoingMessage> SetPtDetectTgUiParameters(Command command, AdauConversionContext context)
        {
            var setPtDetectTgUiParameters = command as SetPtDetectTgUiParameters;

            if (setPtDetectTgUiParameters == null || context == null)
                yield break;

            // The command's Enable property maps to IsEnabled. Only enable, frequency and
            // amplitude are carried, both numbers narrowed to float.
            var gpioToneGeneratorParameters = new GpioToneGeneratorParameters
            {
                IsEnabled = setPtDetectTgUiParameters.Enable,
                Frequency = (float) setPtDetectTgUiParameters.Frequency,
                Amplitude = (float) setPtDetectTgUiParameters.Amplitude
            };
            using var msGpioToneGeneratorParameters = new MemoryStream();
            gpioToneGeneratorParameters.Encode(msGpioToneGeneratorParameters);

            // Uses the same request shape as the other converters, so the tone generator is
            // addressed purely by module id and parameter offset.
            var msg = new SetUiParameterRequest(
                context.RemoteEntity.ProtocolId,
                context.GetUniqueMessageId(),
                setPtDetectTgUiParameters.ModuleId,
                msGpioToneGeneratorParameters.ToArray(),
                (ushort) setPtDetectTgUiParameters.ParameterOffset);

            yield return msg;
        }
    }
}
