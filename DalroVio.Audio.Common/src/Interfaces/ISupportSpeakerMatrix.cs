using DalroVio.Audio.Common.Wrappers;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Speaker routing matrix: selectable matrix cells, input names per channel and the signal
    /// links feeding each speaker.
    /// </summary>
    public interface ISupportSpeakerMatrix
    {
        IReadOnlyList<BaseSelectableComponentWrapper> MatrixComponents { get; }
        int MatrixComponentsCount { get; }
        /// <summary>
        /// Raised when consumers should rebuild the matrix from the current links.
        /// </summary>
        event EventHandler RequestMatrixRefresh;
        string GetInputName(int channel);
        List<SignalLink> GetSpeakerLinks(int speakerIndex);
        /// <summary>
        /// On: the matrix is edited cell by cell (advanced mode).
        /// </summary>
        DalroVio.Entities.Components.Generic.IEditableComponent<bool> AdvancedModeEnable { get; }
        /// <summary>
        /// Puts the advanced matrix back to its default cells, before the advanced mode is switched on.
        /// </summary>
        void ResetAdvancedMatrixParameters();
    }
}
