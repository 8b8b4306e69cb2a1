using System.Collections.Generic;

namespace DalroVio.Entities
{
    /// <summary>
    /// Implemented by the parts (plug-ins, room managers) that can take a saved status as a template: before the status
    /// is applied its ids are remapped through <paramref name="newGuidsMap"/> (old id -> new id).
    /// </summary>
    public interface ICanLoadTemplate
    {
        /// <summary>
        /// Prepares the part for loading <paramref name="status"/>, translating its ids through <paramref name="newGuidsMap"/>;
        /// <paramref name="resetActualSystem"/> tells whether the actual content is dropped first.
        /// </summary>
        void PrepareStatus(IReadOnlyDictionary<string, string> newGuidsMap, BaseStatus status, bool resetActualSystem = true);
    }
}
