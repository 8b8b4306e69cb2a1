/*
 * Pairs a GenericSignalSource with an IsPatched flag; the source is fixed after construction,
 * while IsPatched stays settable and makes no change notification.
 */
using System;
using DalroVio.Audio.Common;

namespace Armonia.Workspace.ViewModels.Wrappers
{
    public class GenericSignalSourceWrapper
    {
        public GenericSignalSource SignalSource { get; private set; }
        public Boolean IsPatched { get; set; }
        public GenericSignalSourceWrapper(GenericSignalSource signalSource , Boolean isPatched = false)
        {
            SignalSource = signalSource;
            IsPatched = isPatched;
        }

    }
}
