/*
 * Provides the shared descriptor for the parametric filter slope, taking value handling from
 * SlopeStateDescriptor and overriding only its two text properties.
 */
namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the parametric filter slope
    /// </summary>
    public sealed class ParametricSlopeStateDescriptor : DalroVio.Audio.Components.Descriptors.SlopeStateDescriptor
    #region Singleton Instancer
    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static ParametricSlopeStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private, so no second instance can be built outside this class.
        /// </summary>
        private ParametricSlopeStateDescriptor() { }
        /// <summary>
        /// Set once by runtime type initialization and returned by Instance.
        /// </summary>
        private static class Instancer { internal static readonly ParametricSlopeStateDescriptor _Instance = new ParametricSlopeStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            get { return "Parametric filter slope"; }
        }

        /// <inherited />
        public override string Description
        {
            // Constant text.
            get { return "The parametric filter slope"; }
        }
    }
}
