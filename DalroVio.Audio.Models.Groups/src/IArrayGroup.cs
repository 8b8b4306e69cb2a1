using System.Collections.Generic;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Groups;
using DalroVio.Audio.Entities.Enums;
using DalroVio.Entities.Windows.Interfaces;

namespace DalroVio.Audio.Models.Groups;

/// <summary>
/// An advanced group whose members are whole devices laid out in a row (an array). It has an
/// orientation, and custom FIR files are loaded onto it one file per device, each device narrowing
/// the sampling rates and tap count the files may have.
/// </summary>
public interface IArrayGroup : IAdvancedGroup, ISupportOrientation
{
    bool CanLoadCustomFirs();

    bool CanLoadCustomFirs(Pair<string, CustomFirSourceFileType>[] files);

    bool IntegrateCustomFirLimitations(ref List<SamplingRate> allowedSamplingRates, ref int maximumTapsNumber);

    void LoadCustomFirs(Pair<string, CustomFirSourceFileType>[] files);
}
