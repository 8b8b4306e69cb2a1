namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the amplifier model mains presence
    /// </summary>
    public sealed class MainsPresenceStateDescriptor : DalroVio.Audio.Components.Descriptors.BooleanStateDescriptor
    #region Singleton Instancer

    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static MainsPresenceStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private so that no second instance can exist beside the one created by Instancer.
        /// </summary>
        private MainsPresenceStateDescriptor() { }
        /// <summary>
        /// The instance is built lazily on first access to Instance; static field initialisation
        /// runs once per type, so all callers share it.
        /// </summary>
        private static class Instancer { internal static readonly MainsPresenceStateDescriptor _Instance = new MainsPresenceStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            // This describes a boolean state, so the name labels a yes/no reading rather than a
            // measured quantity.
            get { return "Mains presence"; }
        }

        /// <inherited />
        public override string Description
        {
            get { return "The value identifies that the device is properly powered"; }
        }
    }
}
