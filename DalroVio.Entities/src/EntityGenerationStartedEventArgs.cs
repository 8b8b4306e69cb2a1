/*
 * Event data for the start of an entity generation, naming the entity's type by its short class
 * name, taken from the entry's entity when an entry is given.
 */
using System;

namespace DalroVio.Entities
{
    /// <summary>
    /// Type is a string name, not a System.Type.
    /// </summary>
    public class EntityGenerationStartedEventArgs : EventArgs
    {
        public string Type { get; private set; }

        public EntityGenerationEntry Entry { get; private set; }

        /// <summary>
        /// Chains to the name constructor first, so Type is null when the entry's entity is null;
        /// an entity of class Foo gives "Foo".
        /// </summary>
        public EntityGenerationStartedEventArgs(EntityGenerationEntry entry)
            : this(entry.Entity?.GetType().Name)
        {
            Entry = entry;
        }

        /// <summary>
        /// Entry stays null here.
        /// </summary>
        public EntityGenerationStartedEventArgs(string type)
        {
            Type = type;
        }
    }
}
