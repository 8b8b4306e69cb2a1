using System;

namespace it.aldalia.Util.Delegate
{
    /// <summary>
    /// Delegato che viene richiamato solo quando c'è uno dei due valori, e solo uno dei due
    /// </summary>
    public delegate void ResultAndErrorDelgate<TRes>(TRes result, Exception error);
}
