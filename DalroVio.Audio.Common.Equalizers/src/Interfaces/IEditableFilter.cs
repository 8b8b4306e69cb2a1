/*
 * A filter that supplies a cache key and its coefficients.
 */
namespace DalroVio.Audio.Common.Equalizers.Interfaces
{
    public interface IEditableFilter : IFilter
    {
        #region Methods

        CacheKey GetCacheKey();

        IFilterCoefficients GetCoefficients();

        #endregion Methods
    }
}
