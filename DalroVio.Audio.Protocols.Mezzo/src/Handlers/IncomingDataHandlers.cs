/*
 * Turns a received byte slice, given as buffer, offset and count, into a typed response object by
 * constructing the matching response class; no bytes are read or checked here. Each builder is a
 * one-line factory. Auto-setup results and auto-setup gain sensitivity each have a four-argument
 * form that takes a channel, plus four wrappers with the channel fixed. The wrappers let callers
 * that only pass the three-argument slice still reach a specific channel. The nested delegate
 * describes a handler with that same three-argument slice shape.
 */
using DalroVio.Audio.Protocols.Mezzo.Responses;
using DalroVio.Network.Messages;

namespace DalroVio.Audio.Protocols.Mezzo.Handlers {
    internal static class IncomingDataHandlers {
        /// <summary>
        /// The channel is passed to the response constructor unchanged and is not range-checked
        /// here; the Ch1 to Ch4 wrappers below only ever supply 0 to 3.
        /// </summary>
        internal static BaseIncomingMessage GetAutoSetupResultResponse(byte[] buffer, int offset, int count, int channel) {
            return new GetAutoSetupResultResponse(buffer, offset, count, channel);
        }

        /// <summary>
        /// The channel index is zero-based: Ch1 passes 0, and Ch4 passes 3.
        /// </summary>
        internal static BaseIncomingMessage GetAutoSetupResultResponseCh1(byte[] buffer, int offset, int count) {
            return GetAutoSetupResultResponse(buffer, offset, count, 0);
        }

        internal static BaseIncomingMessage GetAutoSetupResultResponseCh2(byte[] buffer, int offset, int count) {
            return GetAutoSetupResultResponse(buffer, offset, count, 1);
        }

        internal static BaseIncomingMessage GetAutoSetupResultResponseCh3(byte[] buffer, int offset, int count) {
            return GetAutoSetupResultResponse(buffer, offset, count, 2);
        }

        internal static BaseIncomingMessage GetAutoSetupResultResponseCh4(byte[] buffer, int offset, int count) {
            return GetAutoSetupResultResponse(buffer, offset, count, 3);
        }

        /// <summary>
        /// Builders without a channel hand the slice straight to their response constructor, so any
        /// parsing and any check on offset and count happen inside that class.
        /// </summary>
        internal static BaseIncomingMessage GetDiscoveryInfoResponse(byte[] buffer, int offset, int count) {
            return new DiscoveryInfoResponse(buffer, offset, count);
        }

        internal static BaseIncomingMessage GetMultiReadCrcResponse(byte[] buffer, int offset, int count) {
            return new MultiReadCrcResponse(buffer, offset, count);
        }

        internal static BaseIncomingMessage GetMultiReadResponse(byte[] buffer, int offset, int count) {
            return new MultiReadResponse(buffer, offset, count);
        }

        internal static BaseIncomingMessage GetReadFastMeterResponse(byte[] buffer, int offset, int count) {
            return new ReadFastMeterResponse(buffer, offset, count);
        }

        internal static BaseIncomingMessage GetReadLockingAreaResponse(byte[] buffer, int offset, int count) {
            return new ReadLockingAreaResponse(buffer, offset, count);
        }

        internal static BaseIncomingMessage GetReadNetworkSettingsResponse(byte[] buffer, int offset, int count) {
            return new ReadNetworkSettingsResponse(buffer, offset, count);
        }

        internal static BaseIncomingMessage GetReadSlowMeterResponse(byte[] buffer, int offset, int count) {
            return new ReadSlowMeterResponse(buffer, offset, count);
        }

        /// <summary>
        /// Same pattern as GetAutoSetupResultResponse: the channel goes to the constructor, and the
        /// wrappers below map Ch1 to Ch4 onto 0 to 3.
        /// </summary>
        internal static BaseIncomingMessage ReadAutosetupGainSensResponse(byte[] buffer, int offset, int count, int channel) {
            return new ReadAutosetupGainSensResponse(buffer, offset, count, channel);
        }

        internal static BaseIncomingMessage ReadAutosetupGainSensResponseCh1(byte[] buffer, int offset, int count) {
            return ReadAutosetupGainSensResponse(buffer, offset, count, 0);
        }

        internal static BaseIncomingMessage ReadAutosetupGainSensResponseCh2(byte[] buffer, int offset, int count) {
            return ReadAutosetupGainSensResponse(buffer, offset, count, 1);
        }

        internal static BaseIncomingMessage ReadAutosetupGainSensResponseCh3(byte[] buffer, int offset, int count) {
            return ReadAutosetupGainSensResponse(buffer, offset, count, 2);
        }

        internal static BaseIncomingMessage ReadAutosetupGainSensResponseCh4(byte[] buffer, int offset, int count) {
            return ReadAutosetupGainSensResponse(buffer, offset, count, 3);
        }

        /// <summary>
        /// A handler of this type receives the raw slice and returns an IncomingMessage.
        /// </summary>
        public delegate IncomingMessage IncomingDataHandlerCallback(byte[] buffer, int offset, int count);
    }
}
