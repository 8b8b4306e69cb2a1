/*
 * Gives a way count, inherited by several main wrapper interfaces.
 */
namespace DalroVio.Audio.Entities.Wrappers.Interfaces;

public interface IProvideWaysCount
{
    int WayCount { get; }
}
