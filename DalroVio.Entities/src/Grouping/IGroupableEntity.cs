using System.Collections.Generic;

namespace DalroVio.Entities.Grouping
{
    /// <summary>
    /// Entity whose parts can join groups.
    /// </summary>
    public interface IGroupableEntity : IEntity
    {
        IEnumerable<IGroupable> Groupables { get; }
    }
}
