/*
 * Holds the single shared descriptor for the mains current reading; value handling comes from
 * CurrentStateDescriptor, and this class fixes only its name and description.
 */
namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the mains current output
    /// </summary>
    public sealed class MainsCurrentStateDescriptor : DalroVio.Audio.Components.Descriptors.CurrentStateDescriptor
    #region Singleton Instancer

    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static MainsCurrentStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private, so no code outside this class can create a second instance.
        /// </summary>
        private MainsCurrentStateDescriptor() { }
        /// <summary>
        /// The runtime runs this initializer once, so Instance always returns one object.
        /// </summary>
        private static class Instancer { internal static readonly MainsCurrentStateDescriptor _Instance = new MainsCurrentStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            get { return "Mains current"; }
        }

        /// <inherited />
        public override string Description
        {
            get { return "The value represents the actual mains current"; }
        }
    }
}
