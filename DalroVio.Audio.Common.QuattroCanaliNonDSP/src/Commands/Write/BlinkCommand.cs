/*
 * Identification command with a TurnOff flag that can be changed after construction and defaults
 * to false.
 */
using DalroVio.Entities;
using DalroVio.Network;

namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands.Write
{
    public class BlinkCommand : Command, IIdentificationCommand
    {
        public bool TurnOff { get; set; }
    }
}
