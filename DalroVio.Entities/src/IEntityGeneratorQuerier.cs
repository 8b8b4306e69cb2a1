/*
 * Raises GeneratorNeeded with EntityGeneratorNeededEventArgs to its subscribers.
 */
using System;
namespace DalroVio.Entities
{
    public interface IEntityGeneratorQuerier
    {
        event EventHandler<EntityGeneratorNeededEventArgs> GeneratorNeeded;
    }
}
