using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common.Equalizers.Interfaces;

namespace DalroVio.Audio.Common.Equalizers.Filters.Helpers
{
    /// <summary>
    /// The custom FIR library of a layer's equalizer, reached through <see cref="IEqualizer"/>: an equalizer that keeps a
    /// library implements <see cref="IProvideCustomFirLibrary"/>; any other one has an empty library that takes nothing.
    /// </summary>
    public static class CustomFirLibraryExtensions
    {
        public static IEnumerable<CustomFIRWrapper> GetCustomFIRWrappersLibrary(this IEqualizer equalizer)
        {
            return (equalizer as IProvideCustomFirLibrary)?.GetCustomFIRWrappersLibrary() ?? Enumerable.Empty<CustomFIRWrapper>();
        }

        public static bool AddCustomFIRWrapperToLibrary(this IEqualizer equalizer, CustomFIRWrapper wrapper)
        {
            return equalizer is IProvideCustomFirLibrary library && library.AddCustomFIRWrapperToLibrary(wrapper);
        }

        public static bool RemoveCustomFIRWrapperFromLibrary(this IEqualizer equalizer, CustomFIRWrapper wrapper)
        {
            return equalizer is IProvideCustomFirLibrary library && library.RemoveCustomFIRWrapperFromLibrary(wrapper);
        }
    }
}
