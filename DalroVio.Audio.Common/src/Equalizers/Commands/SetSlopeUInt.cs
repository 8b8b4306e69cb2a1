/*
 * A command carrying the slope as a uint, with its path and parameters.
 */
using DalroVio.Audio.Common.Commands;

namespace DalroVio.Audio.Common.Equalizers.Commands
{
    public class SetSlopeUInt : BaseSetCommand<uint>
    {
        public SetSlopeUInt(uint value, string path, params object[] parameters) : base(value, path, parameters)
        { }
    }
}
