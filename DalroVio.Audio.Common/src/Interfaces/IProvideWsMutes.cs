using System.Collections.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Enumerates the Ws mutes this provider supports.
    /// </summary>
    public interface IProvideWsMutes 
    {
        IEnumerable<ISupportWsMute> SupportedMutes { get; }
    }
}
