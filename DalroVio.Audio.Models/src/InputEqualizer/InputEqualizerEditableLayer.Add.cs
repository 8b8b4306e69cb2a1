using DalroVio.Audio.Common.Filters.Enums;

namespace DalroVio.Audio.Models.InputEqualizer
{
    /// <summary>
    /// The part of the editable input-equalizer layer that its other file calls and leaves out: a
    /// filter is made with the given id, joins the layer, then takes its type.
    /// </summary>
    public partial class InputEqualizerEditableLayer
    {
        private DualRaisedCosineShelfFilter InnerAdd(uint id, DualRaisedCosineShelfType type)
        {
            // The filter joins the layer before its type is set, so it is initialized with the
            // generator's own type first.
            var filter = GenerateFilter(id);
            Add(filter);
            filter.Type.EditableState = type;
            return filter;
        }
    }
}
