/*
 * Turns two UI commands, the RMS limiter and the crossover settings, into encoded
 * `SetUiParameterRequest` messages, and publishes a plugin that hands out one shared
 * `AdauProtocolHandler`. Each conversion copies the command's values into a parameter object and
 * encodes it into a memory stream. The resulting bytes become the request payload, addressed with
 * the command's module and parameter offset. Both converters are lazy iterators, so nothing runs,
 * including taking a message id from the context, until the caller enumerates the result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Common.Adau.Commands;
using DalroVio.Audio.Common.Adau.Commands.Base;
using DalroVio.Audio.Common.Adau.Commands.UI;
using DalroVio.Audio.Protocols.Adau.Messages.Outgoing;
using DalroVio.Entities;
using DalroVio.Network;
using DalroVio.Network.Messages;
using DalroVio.Plugins;

namespace DalroVio.Audio.Protocols.Adau
{
    public partial class AdauProtocolHandler : IProtocolHandler
    {
        /// <summary>
        /// Shape of a command converter: given a conversion context and a command, it yields zero
        /// or more outgoing messages.
        /// </summary>
        private delegate IEnumerable<OutgoingMessage> CommandHandlerCallback(AdauConversionContext context, Command command);

        /// <summary>
        /// Shape of an operation converter, which turns an outgoing message and the incoming reply
        /// it got into operations.
        /// </summary>
        private delegate IEnumerable<Operation> OperationHandlerCallback(ConversionContext context, OutgoingMessage outgoingMessage,
                                                                         Messages.BaseIncomingMessage incomingMessage);

        /// <summary>
        /// Yields nothing when the command is not a `SetRmsLimiterUiParameters` or the context is
        /// null; otherwise yields exactly one request.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetRmsLimiterUiParameters(AdauConversionContext context, Command command)
        {
            SetRmsLimiterUiParameters rmsParameters;
            FdLimiterParameters limiterParameters;
            if ((rmsParameters = command as SetRmsLimiterUiParameters) != null && context != null)
            {
                limiterParameters = new FdLimiterParameters(false);
                // Each time value and the threshold are narrowed to float, so any precision beyond
                // float is lost.
                limiterParameters.AttackTime = (float)rmsParameters.AttackTime;
                limiterParameters.HoldTime = (float)rmsParameters.HoldTime;
                limiterParameters.IsEnabled = rmsParameters.IsEnabled;
                limiterParameters.ReleaseTime = (float)rmsParameters.ReleaseTime;
                limiterParameters.Threshold = (float)rmsParameters.Threshold;
                using (MemoryStream stream = new MemoryStream())
                {
                    limiterParameters.Encode(stream);
                    // The parameter offset is narrowed to ushort, so it has to fit in 0 to 65535
                    // to reach the right slot.
                    yield return new SetUiParameterRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(),
                                                           rmsParameters.ModuleId, stream.ToArray(),
                                                           (ushort)rmsParameters.ParameterOffset);
                    // Stops after the single request; leaving the iterator disposes the stream.
                    yield break;
                }
            }

            yield break;
        }

        /// <summary>
        /// Same pattern as the limiter converter: yields nothing for a command of another type or a
        /// null context, otherwise yields one request.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetXOverUiParameters(AdauConversionContext context, Command command)
        {
            if (command is SetXOverUiParameters xoverParameters && context != null)
            {
                // Raises every index below -1 to -1, writing back into the command's own
                // `Indexes`, so the caller's command is changed too.
                for (int i = 0; i < xoverParameters.Indexes.Count(); i++)
                {
                    xoverParameters.Indexes[i] = Math.Max(-1, xoverParameters.Indexes[i]);
                }

                CrossoverFilterParameters crossoverParameters = new CrossoverFilterParameters(xoverParameters.Kind)
                    { Alignment = xoverParameters.Alignment, Frequency = (float)xoverParameters.Frequency };
                // Each index is narrowed to sbyte, so only values from -1 to 127 keep their value.
                crossoverParameters.Indexes = (from index in xoverParameters.Indexes
                                               select (sbyte)index).ToArray();
                crossoverParameters.IsEnabled = xoverParameters.Enable;
                crossoverParameters.Slope = (float)xoverParameters.Slope;
                using (MemoryStream stream = new MemoryStream())
                {
                    crossoverParameters.Encode(stream);
                    yield return
                        new SetUiParameterRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(),
                                                  xoverParameters.ModuleId, stream.ToArray(), (ushort)xoverParameters.ParameterOffset);
                    yield break;
                }
            }

            yield break;
        }
    }

    [PluginInformation("4E93B615-E4E9-4F3F-BC47-430804B695D7", "Adau protocol", typeof(ProtocolHandlerPlugin),
        Author = "ALDALIA", Description = "DCELL protocol plug-in", LoadPriority = 130,
        Signature =
            "5360150CA7BE078A5D2C0BD9AB897E4231A48D02B80D0F9DDC2452ADF5C62E472003D970EB7C86C7C01E2BED98319FD4475101A57A9ECFCEB96AA3B08320FFE2B718D03D7A77FA14FE6973AF040389C28E257E2B28E0FF88600BB37A43B054A0AF5CAF64C468B6B2251C2B99B069F513D196BBE0A12ECBA536D7876BA6F4A5A6",
        Version = "2.2.5.1")]
    public class AdauProtocolHandlerPlugin : ProtocolHandlerPlugin
    {
        /// <summary>
        /// One handler instance, built once by the static constructor and shared by every plugin
        /// instance.
        /// </summary>
        private static readonly IProtocolHandler m_Handler;

        static AdauProtocolHandlerPlugin()
        {
            m_Handler = new AdauProtocolHandler();
        }

        /// <summary>
        /// Always yields exactly that one shared handler.
        /// </summary>
        public override IEnumerable<IProtocolHandler> Handlers
        {
            get
            {
                yield return m_Handler;
            }
        }

        protected AdauProtocolHandlerPlugin(IProtocolHandlerPluginHost host)
            : base(host)
        {
        }
    }
}
