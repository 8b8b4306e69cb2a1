/*
 * Carries a serial number string as Value, stored as given with no check.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands
{
    public class SetSerialNumberCommand : BaseSetCommand<string>
    {
        public SetSerialNumberCommand(string value) : base(value)
        {
        }
    }
}
