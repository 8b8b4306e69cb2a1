using System;

namespace DalroVio;

/// <summary>
/// An event whose subscribers are held weakly, under the name the callers in the root namespace
/// use; the behaviour is that of <see cref="Utils.WeakEventSource{TEventArgs}"/>.
/// </summary>
public class WeakEventSource<TEventArgs> : Utils.WeakEventSource<TEventArgs>
    where TEventArgs : EventArgs
{
}
