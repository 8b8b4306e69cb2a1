using System.Collections.Generic;
using System.Windows;

namespace DalroVio.Windows.Skinning
{
    /// <summary>
    /// A named set of WPF resource dictionaries that gives the application its look.
    /// </summary>
    public abstract class Skin
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Skin"/> class.
        /// </summary>
        /// <param name="name">The name of the skin.</param>
        protected Skin(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Gets the name of the skin.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the resource dictionaries of the skin; the same instances each time, so they can be
        /// merged into and removed again from the application.
        /// </summary>
        public abstract IEnumerable<ResourceDictionary> Resources { get; }

        /// <inheritdoc/>
        public override string ToString()
        {
            return Name;
        }
    }
}
