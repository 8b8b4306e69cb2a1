using System.Collections.Generic;

namespace DalroVio.Entities
{
    /// <summary>
    /// Holds the entity models entities can be generated from.
    /// </summary>
    public interface IEntityModelContainer
    {
        IEnumerable<IEntityModel> Models { get; }
    }
}
