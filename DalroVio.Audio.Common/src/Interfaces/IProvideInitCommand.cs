/*
 * Exposes a read-only init Command.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideInitCommand
    {
        Command InitCommand { get; }
    }
}
