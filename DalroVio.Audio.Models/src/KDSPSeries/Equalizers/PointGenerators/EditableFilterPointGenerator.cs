/*
 * Abstract point generator limited to editable filters. Its constructor accepts only an
 * EditableFilter and passes it to BaseFilterPointGenerator, leaving the sample logic to
 * subclasses.
 */
#region #description

#endregion

#region #using Directives

using DalroVio.Audio.Models.KDSPSeries.Equalizers.Filters;
using DalroVio.Audio.Models.KDSPSeries.Equalizers.PointGenerators.Support;

#endregion

namespace DalroVio.Audio.Models.KDSPSeries.Equalizers.PointGenerators
{
    public abstract class EditableFilterPointGenerator : BaseFilterPointGenerator
    {
        #region Protected Constructors

        protected EditableFilterPointGenerator(EditableFilter filter)
            : base(filter)
        { }

        #endregion
    }
}
