using DalroVio.Entities;

namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Block whose settings can be copied to and pasted from a status.
    /// </summary>
    public interface ISupportCopyPaste : IStatusAware
    {
    }
}
