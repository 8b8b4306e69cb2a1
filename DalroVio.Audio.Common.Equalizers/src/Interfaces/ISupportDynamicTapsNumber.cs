using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Equalizers.Interfaces
{
    /// <summary>
    /// A FIR filter whose number of taps can change.
    /// </summary>
    public interface ISupportDynamicTapsNumber
    {
        #region Properties

        IEditableComponent<int> TapsNumber { get; }

        #endregion Properties
    }
}
