using System.Collections.Generic;

namespace DalroVio.Audio.Common.Flexa.Entities
{
    /// <summary>
    /// An ordered collection of preset entities.
    /// </summary>
    public class EntityCollection<T>
    {
        public List<T> Values { get; } = new List<T>();
    }
}
