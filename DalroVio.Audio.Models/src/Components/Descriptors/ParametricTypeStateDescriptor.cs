/*
 * Supplies the single descriptor for the parametric filter type as an enumerable state via
 * EnumerableStateDescriptor; this class adds only a fixed name and description.
 */
using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the parametric filter type
    /// </summary>
    public sealed class ParametricTypeStateDescriptor : EnumerableStateDescriptor
    #region Singleton Instancer
    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static ParametricTypeStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private constructor, leaving Instance as the only route.
        /// </summary>
        private ParametricTypeStateDescriptor() { }
        /// <summary>
        /// The runtime runs this once, so all callers share the object.
        /// </summary>
        private static class Instancer { internal static readonly ParametricTypeStateDescriptor _Instance = new ParametricTypeStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            get { return "Parametric filter type"; }
        }

        /// <inherited />
        public override string Description
        {
            // Constant text.
            get { return "The parametric filter type"; }
        }
    }
}
