/*
 * Declares an event handler delegate whose argument type must derive from MarshalByRefObject.
 */
using System;

namespace it.aldalia.Util.Delegate
{
    [global::System.Serializable()]
    public delegate void MarshalByRefEventHandler<T>(object sender, T e) where T : MarshalByRefObject;
}
