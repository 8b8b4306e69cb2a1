/*
 * Abstract point-generator base that only passes its filter to BaseFilterPointGenerator, adding no
 * behavior.
 */
namespace DalroVio.Audio.Common.Equalizers
{
    using DalroVio.Audio.Common.Interfaces;

    public abstract class EditableFilterPointGenerator : BaseFilterPointGenerator
    {
        protected EditableFilterPointGenerator(IFilter filter)
            : base(filter)
        {
        }
    }
}
