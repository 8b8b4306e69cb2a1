/*
 * An editable filter given directly by FIR taps and their sample rate, with a flag about taps
 * beyond a maximum.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Equalizers.Interfaces
{
    public interface ICustomFirFilter : IEditableFilter
    {
        #region Properties

        IEditableComponent<IEnumerable<double>> Taps { get; }

        IEditableComponent<SamplingRate> SampleRate { get; }

        bool DiscardExtraTapsOverMaximum { get; }

        #endregion Properties
    }
}
