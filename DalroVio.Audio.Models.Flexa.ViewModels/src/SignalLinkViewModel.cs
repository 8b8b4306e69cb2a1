/*
 * Wraps a signal link for display. A simple click toggles the link's weight between its minimum
 * and maximum. An advanced click toggles a popup in which SetGain writes a chosen weight and
 * closes the popup.
 */
using System.ComponentModel.Composition;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Components.Details;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    [Export]
    public class SignalLinkViewModel : GenericProcessingBlockWithLinesViewModel<SignalLink>
    {
        #region members

        private bool m_isPopupOpen;

        #endregion

        #region properties

        public bool IsPopupOpen
        {
            get { return m_isPopupOpen; }
            set
            {
                if (Equals(value, m_isPopupOpen))
                    return;
                
                m_isPopupOpen = value;
                OnPropertyChanged(nameof(IsPopupOpen));
            }
        }

        #endregion

        #region methods

        public SignalLinkViewModel(ISignalLink link)
        {
            // Any other ISignalLink implementation leaves Model unassigned.
            if (link is SignalLink signalLink)
                Model = signalLink;
        }

        public void OnBoxAdvancedClick()
        {
            IsPopupOpen = !IsPopupOpen;
        }

        public void OnBoxSimpleClick()
        {
            // Throws InvalidCastException if the weight's state details are not
            // NumericalChangeableStateDetails.
            double min = ((NumericalChangeableStateDetails)(object)Model.Weight.StateDetails).Minimum;
            double max = ((NumericalChangeableStateDetails)(object)Model.Weight.StateDetails).Maximum;

            // At or below the minimum it jumps to the maximum, and anything else drops to the
            // minimum: with a range of 0 to 1, a weight of 0.4 becomes 0 and a weight of 0 becomes
            // 1.
            if (Model.Weight.EditableState <= min)
                Model.Weight.EditableState = max;
            else
                Model.Weight.EditableState = min;
        }

        public void SetGain(double value)
        {
            Model.Weight.EditableState = value;
            IsPopupOpen = false;
        }
        #endregion
    }
}
