using DalroVio.Entities;

namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Block whose settings can be exported to and imported from a status.
    /// </summary>
    public interface ISupportImportExport : IStatusAware
    {
    }
}
