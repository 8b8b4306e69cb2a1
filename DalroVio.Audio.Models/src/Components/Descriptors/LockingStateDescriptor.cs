using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>-
    /// Defines locking state descriptor.
    /// </summary>
    public abstract class LockingStateDescriptor : EnumerableStateDescriptor
    {
        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            // Built from the subclass Name at each read, so subclasses need only override Name.
            get
            {
                // ToLower uses the current culture, so the result can vary with the culture in
                // use. Example: Name "Input gain" gives "Locking mode of the input gain".
                return "Locking mode of the " + Name.ToLower();
            }
        }
    }
}
