/*
 * Exposes auto-setup component wrappers as a read-only list together with a separate count.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common.Wrappers;

namespace DalroVio.Audio.Common.Interfaces {
    public interface IProvideAutoSetup {
        IReadOnlyList<AutoSetupComponentWrapper> AutoSetupComponents { get; }
        int AutoSetupComponentsCount { get; }
    }
}
