/*
 * Selectable component wrapper that adds a zone collection; each constructor forwards its
 * arguments unchanged to the base.
 */
namespace DalroVio.Audio.Common.Wrappers
{
    using Zones;

    public class SpeakerComponentWrapper : BaseSelectableComponentWrapper
    {
        /// <summary>
        /// Null until assigned, since no constructor sets it.
        /// </summary>
        public ZoneCollection Zones { get; set; }

        public SpeakerComponentWrapper(int globalIndex, bool isVisible, int size) : base(globalIndex, isVisible, size) { }
        public SpeakerComponentWrapper(int globalIndex, int size) : base(globalIndex, size) { }
        public SpeakerComponentWrapper(int globalIndex) : base(globalIndex) { }
    }
}
