/*
 * Adapts the generic memory-mapped protocol helper to the Mezzo memory map by supplying the
 * concrete request and response types that the base class builds and inspects. The base class
 * drives reads and writes, and calls these overrides to create messages, to pull collections out
 * of multi-read and multi-CRC responses, and to detect raw-area reads. The standby key is routed
 * specially. Reads come from a slow-meter area, and the value is copied back under the general
 * standby key. Writes go to a power-config trigger area. Callers use the single shared instance.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Flexa.Helpers;
using DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap;
using DalroVio.Audio.Common.Flexa.Operations;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Protocols.Mezzo.Requests;
using DalroVio.Audio.Protocols.Mezzo.Responses;
using DalroVio.Entities;
using DalroVio.Network;
using DalroVio.Network.Extensions;

namespace DalroVio.Audio.Protocols.Mezzo.Helpers
{
    internal class MezzoProtocolHelper : MemoryMappedProtocolHelper<BaseOutgoingMessage, BaseIncomingMessage>
    {
        /// <summary>
        /// Gets singleton instance.
        /// </summary>
        public static readonly MezzoProtocolHelper Instance = new MezzoProtocolHelper();

        /// <summary>
        /// Private so that Instance is the only way to obtain the helper; the base receives the
        /// Mezzo map, its hidden client spare area and ProtocolHelperV1.ToArmonia.
        /// </summary>
        private MezzoProtocolHelper()
            : base(MezzoMemoryMap.Map, MezzoMemoryMap.Map.Info.ReadWriteClientArea.HiddenClientSpare, 720, 32, ProtocolHelperV1.ToArmonia)
        {
        }

        #region CreateOutgoingMessage

        /// <summary>
        /// The factory overrides copy the typed collections into a base-typed array because the
        /// message constructors take BaseRCPAdvParametersCollection[].
        /// </summary>
        protected override BaseOutgoingMessage CreateCrcRequest(int messageId, IEnumerable<RCPAdvReadCRCParametersCollection> collections) => new ReadCrcRequest(messageId, collections.ToArray<BaseRCPAdvParametersCollection>());

        protected override BaseOutgoingMessage CreateOutgoingMessage(int messageId, BaseRCPAdvParametersCollection[] collections) => new BaseOutgoingMessage(messageId, collections);

        protected override BaseOutgoingMessage CreateReadRawAreaMessage(int messageId, IEnumerable<RCPAdvReadParametersCollection> collections) => new ReadRawAreaMessage(messageId, collections.ToArray<BaseRCPAdvParametersCollection>());

        #endregion

        protected override IEnumerable<RCPAdvReadCRCParametersCollection>? GetMultiCRCResponseCollections(BaseIncomingMessage incomingMessage)
        {
            // Null tells the base that this message is not a multi CRC response; OfType then drops
            // any collection that is not a CRC read collection.
            if (incomingMessage is not MultiReadCrcResponse response)
            {
                return null;
            }

            return response.Collections.OfType<RCPAdvReadCRCParametersCollection>();
        }

        protected override IEnumerable<RCPAdvReadParametersCollection>? GetMultiReadResponseCollections(BaseIncomingMessage incomingMessage)
        {
            if (incomingMessage is not MultiReadResponse response)
            {
                return null;
            }

            return response.Collections.OfType<RCPAdvReadParametersCollection>();
        }

        /// <summary>
        /// Keeps every collection the base produces, then may append one more.
        /// </summary>
        protected override IEnumerable<RCPAdvReadParametersCollection> HandleMemoryAreaNotFoundRead(ConversionContext context, string armoniaKey)
        {
            foreach (var collection in base.HandleMemoryAreaNotFoundRead(context, armoniaKey))
            {
                yield return collection;
            }

            // The test is reversed: it matches when the requested key is a prefix of the standby
            // key, so a request for "flexa.general" or for the full "flexa.general.standby" adds
            // the StandbyActive slow-meter read.
            if ("flexa.general.standby".StartsWith(armoniaKey))
            {
                yield return new(MezzoMemoryMap.Map.Readings.SlowMeters.SlowMeterStandbyState.StandbyActive);
            }
        }

        protected override RCPAdvWriteParametersCollection? HandleMemoryAreaNotFoundWrite(string armoniaKey, IBaseSetCommand setCommand)
        {
            // Only an exact key match is handled here, unlike the prefix test on the read side;
            // the value is encoded by StandbyTrigger, which is not the area that is read back.
            if (armoniaKey == "flexa.general.standby")
            {
                var targetArea = MezzoMemoryMap.Map.PowerConfig.Standby.StandbyTrigger;
                return new(targetArea, targetArea.GetBytes(setCommand.Value));
            }
            return base.HandleMemoryAreaNotFoundWrite(armoniaKey, setCommand);
        }

        protected override bool HandleArmoniaKeyReadOverride(GetValueOperation response, RCPAdvReadParametersCollection collection, MemoryAreaDetailed memoryArea, string armoniaKey, out Operation? additionalOperation)
        {
            switch (armoniaKey)
            {
                case "flexa.macaddress":
                    // The raw bytes become a PhysicalAddress printed with colon separators, and
                    // ActionResult records whether the read returned any data.
                    additionalOperation = new GetMacAddressOperation(new PhysicalAddress(collection.Data).ToString(":"))
                    {
                        ActionRead = response.ActionRead,
                        ActionResult = collection.HasData,
                    };
                    return true;
                case ArmoniaKey.StandbyState:
                    // Only the StandbyActive slow meter is redirected; any other area under this
                    // key breaks out to the base handler.
                    if (memoryArea == MezzoMemoryMap.Map.Readings.SlowMeters.SlowMeterStandbyState.StandbyActive)
                    {
                        additionalOperation = null;
                        // Stores the decoded value under the general standby key, so a caller that
                        // asked for that key, which HandleMemoryAreaNotFoundRead turned into this
                        // slow-meter read, gets its result.
                        response.Values["flexa.general.standby"] = memoryArea.GetValue(collection.Data);
                        return true;
                    }
                    break;
            }

            return base.HandleArmoniaKeyReadOverride(response, collection, memoryArea, armoniaKey, out additionalOperation);
        }

        protected override bool IsReadRawArea(BaseOutgoingMessage outgoingMessage)
        {
            // A type test tells apart the messages built by CreateReadRawAreaMessage.
            return outgoingMessage is ReadRawAreaMessage;
        }
    }
}
