/*
 * Base editable filter of the input equalizer; it carries a numeric id that is fixed at
 * construction and used in its container name.
 */
using DalroVio.Audio.Models.Equalizers;

namespace DalroVio.Audio.Models.InputEqualizer
{
    public abstract class InputEqualizerEditableFilter : EditableFilter
    {
        #region Properties

        /// <summary>Input equalizer filter id</summary>
        public uint Id { get; private set; }

        #endregion

        protected InputEqualizerEditableFilter(uint id)
        {
            Id = id;
        }

        #region ContainerBase<BlockBase> abstraction implementation

        protected override string GetContainerName()
        {
            // For id 5 the name is "Input equalizer filter 5".
            return "Input equalizer filter " + Id;
        }

        protected override string GetContainerDescription()
        {
            return "The input equalizer editable filter";
        }
        #endregion
    }
}
