/*
 * Stores the MAC address in Values under MAC_ADDRESS_PATH. MacAddress reads it back from there as
 * text through ToString.
 */
using DalroVio.Audio.Common.Operations;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Flexa.Operations
{
    public class GetMacAddressOperation : GetValueOperation, IHaveMacAddress
    {
        public string MacAddress => this.Values[Constants.MAC_ADDRESS_PATH].ToString();

        public GetMacAddressOperation(object macAddressString)
        {
            this.Values.Add(Constants.MAC_ADDRESS_PATH, macAddressString);
        }
    }
}
