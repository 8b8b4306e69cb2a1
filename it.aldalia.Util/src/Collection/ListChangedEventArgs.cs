/*
 * Declares a generic event handler delegate that takes ListChangingEventArgs<T> arguments.
 */
using System;

namespace it.aldalia.Util.Collection
{
    [global::System.Serializable()]
    public delegate void ListChangedEventHandler<T>(object sender, ListChangingEventArgs<T> e);
}
