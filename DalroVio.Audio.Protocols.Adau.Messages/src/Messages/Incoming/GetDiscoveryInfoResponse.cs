using System;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Helper;
using DalroVio.Network.Messages;

namespace DalroVio.Audio.Protocols.Adau.Messages.Incoming
{
    /// <summary>
    /// The reply to <see cref="Outgoing.GetDiscoveryInfoRequest"/>: discovery string, vendor string,
    /// firmware info and name, in that order. Product strings are '|'-separated fields with the
    /// model at index 2 and the serial at index 3.
    /// </summary>
    public class GetDiscoveryInfoResponse : BaseIncomingMessage, IInitializationMessage, IDiscoveryStringAwareMessage, IFirmwareAwareMessage
    {
        public GetDiscoveryInfoResponse(byte[] buffer, int offset, int count)
            : base(0, buffer, offset, count) { }

        public string DiscoveryString { get; private set; }
        public string VendorString { get; private set; }
        public string FirmwareVersionString { get; private set; }

        public string UniqueId { get; private set; }
        public string ModelId { get; private set; }
        public string SerialNumber { get; private set; }

        /// <summary>
        /// True when the chosen product string carries a serial field.
        /// </summary>
        public bool IsInitialized { get; private set; }

        private static string[] DecodeProductString(string str)
        {
            if (string.IsNullOrEmpty(str))
                return null;

            var fields = str.Split('|');
            return fields.Length >= 4 ? fields : null;
        }

        protected override bool OnPayloadDecoded()
        {
            if (Collections.Count < 4 || !Collections.Take(4).All(c => c is RCPReadParametersCollection))
                return false;

            DiscoveryString = Collections[0].GetString(50).Trim('\0');
            VendorString = Collections[1].GetString(50).Trim('\0');
            FirmwareVersionString = Collections[2].GetString(128).Trim('\0');

            var commercial = DecodeProductString(VendorString);
            var noncommercial = DecodeProductString(DiscoveryString);

            // When vendor strings are ignored only the discovery fields count; otherwise the
            // vendor fields win.
            var product = NetworkDiscoveryHelper.ShouldIgnoreVendorString()
                ? noncommercial ?? new string[4]
                : commercial ?? noncommercial ?? new string[4];

            ModelId = product[2] ?? "UnknownModel";
            SerialNumber = product[3];
            IsInitialized = product[3] != null;
            UniqueId = String.Format("{0}|{1}", ModelId, SerialNumber);
            return true;
        }

        /// <summary>
        /// Replaces the derived UniqueId with a caller-supplied value.
        /// </summary>
        public void ForceUniqueId(string pseudoSerial)
        {
            UniqueId = pseudoSerial;
        }
    }
}
