/*
 * Exposes the input source lines as a read-only list with a separate count.
 */
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideInputSourceLines
    {
        IReadOnlyList<SignalProcessingLine> InputSourceLines { get; }
        int InputSourceLinesCount { get; }
    }
}
