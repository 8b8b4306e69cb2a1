/*
 * Carries a MAC address string as Value, stored as given with no format check.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands
{
    public class SetMacAddressCommand : BaseSetCommand<string>
    {
        public SetMacAddressCommand(string value) : base(value)
        {
        }
    }
}
