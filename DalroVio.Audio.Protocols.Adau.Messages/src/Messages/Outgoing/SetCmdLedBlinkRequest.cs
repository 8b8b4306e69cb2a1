/*
 * Sends the LED blink command to one module by writing a single byte with value 1 to
 * CMD_LED_BLINK. No value is taken from the caller.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing
{
    public class SetCmdLedBlinkRequest : BaseOutgoingMessage
    {
        #region Constructors
        public SetCmdLedBlinkRequest(string destinationID, int tag32, uint moduleAddress)
            : base(destinationID, tag32, moduleAddress, ProtocolVersions.IR) { }
        #endregion

        #region Protocol overrides
        protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
        {
            // A fresh one-byte buffer holding 1 is built each time the iterator runs.
            yield return new RCPWriteParametersCollection(Address.Compute(ModuleId, Addresses.CMD_LED_BLINK), new byte[] { 1 });
        }
        #endregion
    }
}
