using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the software on-off functionality
    /// </summary>
    public sealed class OnOffSoftwareStateDescriptor : OnOffStateDescriptor
    #region Singleton Instancer

    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static OnOffSoftwareStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private so that Instance is the only object of this type.
        /// </summary>
        private OnOffSoftwareStateDescriptor() { }
        /// <summary>
        /// Name and Description are not overridden, so both come from OnOffStateDescriptor; the
        /// instance is created lazily and only once.
        /// </summary>
        private static class Instancer { internal static readonly OnOffSoftwareStateDescriptor _Instance = new OnOffSoftwareStateDescriptor(); }

    #endregion // Singleton Instancer
    }
}
