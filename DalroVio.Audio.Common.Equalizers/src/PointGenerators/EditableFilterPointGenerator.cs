/*
 * Derives from BaseFilterPointGenerator, passing the filter through, and adds no members of its
 * own.
 */
using DalroVio.Audio.Common.Equalizers.Interfaces;

namespace DalroVio.Audio.Common.Equalizers.PointGenerators
{
    public abstract class EditableFilterPointGenerator : BaseFilterPointGenerator
    {
        protected EditableFilterPointGenerator(IFilter filter) : base(filter) { }
    }
}
