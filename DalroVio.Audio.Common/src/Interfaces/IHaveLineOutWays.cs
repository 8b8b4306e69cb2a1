/*
 * Exposes the line-out ways' indexes as a read-only list.
 */
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IHaveLineOutWays
    {
        IReadOnlyList<int> LineOutWaysIndexes { get; }
    }
}
