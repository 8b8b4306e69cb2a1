/*
 * Provides one shared descriptor for a boolean state named Enabled.
 */
namespace DalroVio.Audio.Models.Components.Descriptors
{
    public sealed class EnabledStateDescriptor : DalroVio.Audio.Components.Descriptors.BooleanStateDescriptor
    {
        public static EnabledStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name { get { return "Enabled"; } }

        public override string Description { get { return "The value identifies the channel as being in idle state"; } }

        private EnabledStateDescriptor() { }

        /// <summary>
        /// The nested holder's static initializer builds the only instance, and Instance always
        /// returns that same object.
        /// </summary>
        private static class Instancer { internal static readonly EnabledStateDescriptor _Instance = new EnabledStateDescriptor(); }
    }
}
