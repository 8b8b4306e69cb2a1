/*
 * Base read-only input equalizer filter; it wraps a reference filter and carries its own id, which
 * is fixed at construction and used in its name.
 */
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Models.Equalizers;

namespace DalroVio.Audio.Models.InputEqualizer
{
    public abstract class InputEqualizerReadOnlyFilter : ReadOnlyFilter
    {
        #region Properties

        /// <summary>Input equalizer filter id</summary>
        public uint Id { get; private set; }

        /// <summary>
        /// This hides the base Layer with a direct cast, so it throws InvalidCastException when the
        /// filter sits in a layer of another type.
        /// </summary>
        public new InputEqualizerReadOnlyLayer Layer => (InputEqualizerReadOnlyLayer) base.Layer;
        #endregion

        protected InputEqualizerReadOnlyFilter(uint id, IEditableFilter referenceFilter) : base(referenceFilter)
        {
            Id = id;
        }

        #region ContainerBase<BlockBase> abstraction implementation

        protected override string GetContainerName()
        {
            return "Input equalizer filter " + Id;
        }

        protected override string GetContainerDescription()
        {
            return "The input equalizer read-only filter";
        }
        #endregion
    }
}
