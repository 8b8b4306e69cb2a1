/*
 * Provides the single descriptor for the temperature reported by the amplifier module, inheriting
 * value handling from TemperatureStateDescriptor and fixing only its name and description.
 */
namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the module temperature reading
    /// </summary>
    public sealed class ModuleTemperatureStateDescriptor : DalroVio.Audio.Components.Descriptors.TemperatureStateDescriptor
    #region Singleton Instancer

    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static ModuleTemperatureStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private constructor: callers must go through Instance.
        /// </summary>
        private ModuleTemperatureStateDescriptor() { }
        /// <summary>
        /// Runtime type initialization runs this initializer once, so all callers share the
        /// instance.
        /// </summary>
        private static class Instancer { internal static readonly ModuleTemperatureStateDescriptor _Instance = new ModuleTemperatureStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            get { return "Module temperature"; }
        }

        /// <inherited />
        public override string Description
        {
            // Constant text.
            get { return "The temperature value, as read by the amplifier module"; }
        }
    }
}
