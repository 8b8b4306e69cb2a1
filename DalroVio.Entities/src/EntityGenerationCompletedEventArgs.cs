using System;

namespace DalroVio.Entities
{
    /// <summary>
    /// Carries the generation entry; the sender identifies the generator.
    /// </summary>
    public class EntityGenerationCompletedEventArgs : EventArgs
    {
        public EntityGenerationEntry Entry { get; private set; }

        public EntityGenerationCompletedEventArgs(EntityGenerationEntry entry)
        {
            Entry = entry;
        }
    }
}
