/*
 * Exposes the input source groups as a read-only list.
 */
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideInputSourceGroups
    {
        IReadOnlyList<ISignalSourceGroup> SourceGroups { get; }
    }
}
