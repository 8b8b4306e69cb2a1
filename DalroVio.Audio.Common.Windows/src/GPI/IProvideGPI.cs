/*
 * Contract for objects that expose a sequence of GPI blocks.
 */
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Windows.GPI
{
    public interface IProvideGPI
    {
        IEnumerable<IGpi> Gpis { get; }
    }
}
