using System;

namespace DalroVio.Entities
{
    /// <summary>
    /// Carries the generation entry; the sender identifies the generator.
    /// </summary>
    public class EntityGenerationAbortedEventArgs : EventArgs
    {
        public EntityGenerationEntry Entry { get; private set; }

        public EntityGenerationAbortedEventArgs(EntityGenerationEntry entry)
        {
            Entry = entry;
        }
    }
}
