/*
 * Exposes one shared descriptor for the mains voltage reading, reusing VoltageStateDescriptor for
 * value handling and overriding just the name and description strings.
 */
namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the mains voltage
    /// </summary>
    public sealed class MainsVoltageStateDescriptor : DalroVio.Audio.Components.Descriptors.VoltageStateDescriptor
    #region Singleton Instancer

    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static MainsVoltageStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private constructor leaves Instance as the sole way to obtain this descriptor.
        /// </summary>
        private MainsVoltageStateDescriptor() { }
        /// <summary>
        /// Initialized once by the runtime's type initialization, giving every caller the same
        /// object.
        /// </summary>
        private static class Instancer { internal static readonly MainsVoltageStateDescriptor _Instance = new MainsVoltageStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            get { return "Mains voltage"; }
        }

        /// <inherited />
        public override string Description
        {
            get { return "The value represents the actual mains voltage"; }
        }
    }
}
