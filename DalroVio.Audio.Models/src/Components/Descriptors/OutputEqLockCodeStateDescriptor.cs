/*
 * Provides the shared descriptor for the output equalizer lock code; unlike its neighbors it
 * derives straight from the generic StateDescriptor in DalroVio.Entities, adding only a name and
 * description.
 */
namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the output equalizer lock code
    /// </summary>
    public sealed class OutputEqLockCodeStateDescriptor : DalroVio.Entities.Components.StateDescriptor
    #region Singleton Instancer

    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static OutputEqLockCodeStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private, so Instance is the only way in.
        /// </summary>
        private OutputEqLockCodeStateDescriptor() { }
        /// <summary>
        /// Runtime type initialization sets this once for every caller.
        /// </summary>
        private static class Instancer { internal static readonly OutputEqLockCodeStateDescriptor _Instance = new OutputEqLockCodeStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            // Returned unchanged on each read.
            get { return "Input-preoutput equalizer lock code"; }
        }

        /// <inherited />
        public override string Description
        {
            get { return "The value identifies the current input-preoutput equalizer lock code"; }
        }
    }
}
