using System;

namespace DalroVio.Entities
{
    /// <summary>
    /// No payload, and the sender identifies the generator.
    /// </summary>
    public class EntityGenerationAbortedEventArgs : EventArgs
    {
    }
}
