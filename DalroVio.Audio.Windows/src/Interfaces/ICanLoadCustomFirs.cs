using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Interfaces;

namespace DalroVio.Audio.Windows.Interfaces
{
    /// <summary>
    /// Describes something that supports loading custom firs
    /// </summary>
    public interface ICanLoadCustomFirs
    {
        /// <summary>
        /// Tells whether custom FIR files can be loaded at all.
        /// </summary>
        bool CanLoadCustomFirs();
        /// <summary>
        /// Passed by ref, so an implementation may replace the limitations object as well as change
        /// it.
        /// </summary>
        bool IntegrateCustomFirLimitations(ref IProvideCustomFirLimitations limitations);
        /// <summary>
        /// Checks one specific set of files, each paired with its source file type, before loading.
        /// </summary>
        bool CanLoadCustomFirs(Pair<string,CustomFirHelper.SourceFileType>[] files);
        /// <summary>
        /// Files use the same pairing as the check above, which is expected to be called first.
        /// </summary>
        void LoadCustomFirs(Pair<string, CustomFirHelper.SourceFileType>[]files);
        /// <summary>
        /// Narrows the sampling rates and the tap count the files loaded here may have.
        /// </summary>
        bool IntegrateCustomFirLimitations(ref System.Collections.Generic.List<DalroVio.Audio.Common.Filters.Enums.SamplingRate> allowedSamplingRates, ref int maximumTapsNumber);
        bool CanLoadCustomFirs(Pair<string, DalroVio.Audio.Entities.Enums.CustomFirSourceFileType>[] files);
        void LoadCustomFirs(Pair<string, DalroVio.Audio.Entities.Enums.CustomFirSourceFileType>[] files);
    }
}
