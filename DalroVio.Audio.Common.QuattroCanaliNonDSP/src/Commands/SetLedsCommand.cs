/*
 * Carries the LED on or off flag as BaseSetCommand's read-only Value.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands
{
    public class SetLedsCommand : BaseSetCommand<bool>
    {
        public SetLedsCommand(bool value) : base(value)
        {
        }
    }
}
