/*
 * Contract exposing a GPI count alongside a sequence of GPI component wrappers.
 */
using DalroVio.Audio.Common.Windows.Wrappers;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Windows.GPI
{
    public interface IProvideGpiWrappers
    {
        int GpiCount { get; }
        IEnumerable<GpiComponentWrapper> GpiWrappers { get; }
    }
}
