namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the parametric filter Q
    /// </summary>
    public sealed class ParametricQStateDescriptor : DalroVio.Audio.Components.Descriptors.QStateDescriptor
    #region Singleton Instancer
    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static ParametricQStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private constructor keeps one shared Q descriptor.
        /// </summary>
        private ParametricQStateDescriptor() { }
        /// <summary>
        /// Created on first access to Instance and exactly once, by static initialisation.
        /// </summary>
        private static class Instancer { internal static readonly ParametricQStateDescriptor _Instance = new ParametricQStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            // Q of the parametric filter; value handling comes from QStateDescriptor.
            get { return "Parametric filter Q"; }
        }

        /// <inherited />
        public override string Description
        {
            get { return "The parametric filter Q"; }
        }
    }
}
