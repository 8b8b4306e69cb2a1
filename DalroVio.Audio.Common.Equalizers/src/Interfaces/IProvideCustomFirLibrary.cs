using System.Collections.Generic;
using DalroVio.Audio.Common.Equalizers.Filters;

namespace DalroVio.Audio.Common.Equalizers.Interfaces
{
    /// <summary>
    /// An equalizer that keeps a library of imported custom FIR responses.
    /// </summary>
    public interface IProvideCustomFirLibrary
    {
        #region Methods

        IEnumerable<CustomFIRWrapper> GetCustomFIRWrappersLibrary();

        bool AddCustomFIRWrapperToLibrary(CustomFIRWrapper wrapper);

        bool RemoveCustomFIRWrapperFromLibrary(CustomFIRWrapper wrapper);

        #endregion Methods
    }
}
