using System.Collections.Generic;

namespace it.aldalia.Framework.Commons.Layers.DTO
{
    /// <summary>
    /// Lista di DTO di tipo DTO che tiene anche gli elementi rimossi.
    /// </summary>
    public interface IListDTO<DTO> : IListDTO
    {
        new List<DTO> Elements { get; set; }
        new List<DTO> RemovedElements { get; set; }
        new IList<DTO> InternalElements { get; }
        new IList<DTO> InternalRemovedElements { get; }
    }
}
