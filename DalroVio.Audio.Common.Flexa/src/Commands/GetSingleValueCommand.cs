/*
 * Declares a value-reading command that keeps its base class's behaviour and adds the
 * single-reading interface.
 */
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common._Amplifier.Interfaces;

namespace DalroVio.Audio.Common.Flexa.Commands
{
    public class GetSingleValueCommand : GetValueCommand, ISingleReadingCommand
    {
        /// <summary>
        /// Passes the value identifier straight to the base constructor and stores nothing else.
        /// </summary>
        public GetSingleValueCommand(string valueId) : base(valueId)
        {
        }
    }
}
