using System;
using DalroVio.Audio.Common.Flexa.Entities.Enums;

namespace DalroVio.Audio.Protocols.Flexa
{
    /// <summary>
    /// Members the handler's parts call that no part declares.
    /// </summary>
    public partial class FlexaProtocolHandlerV1 : FlexaProtocolHandlerBase
    {
        /// <summary>
        /// Priority of the requests built with it: 6, as every other request of the handler.
        /// </summary>
        private const int TimeOut = 6;

        /// <summary>
        /// A locking change is a task for this device when it names no device or names this one.
        /// </summary>
        private static bool IsValidTaskForDevice(FlexaConversionContext context, string target)
        {
            return target == null || string.Equals(target, context.RemoteEntity.UniqueId, StringComparison.Ordinal);
        }

        /// <summary>
        /// The hub output path this device plays on.
        /// </summary>
        private static AudioOutputPathId GetOutputPath(FlexaConversionContext context)
        {
            return context.HubChannelMapping.OutputPath;
        }
    }
}
