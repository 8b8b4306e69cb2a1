/*
 * Wraps a TxChannel with two view flags, Editing and IsLastElement, for binding; every setter
 * stores the value and calls OnPropertyChanged with its name only when the new value differs.
 */
using DalroVio.BaseImplementations;
using DalroVio.Wrapper.Audinate.Models;

namespace Armonia.Workspace.ViewModels.Wrappers
{
    public class TxChannelWrapper : DisposablePropertyChangedBase
    {
        private TxChannel m_channel;
        public TxChannel Channel
        {
            get=>m_channel;
            set { if (m_channel == value) return; m_channel = value; OnPropertyChanged(nameof(Channel)); }
        }

        private bool m_editing;
        public bool Editing
        {
            get => m_editing;
            set { if ( m_editing == value) return; m_editing = value; OnPropertyChanged(nameof(Editing)); }
        }

        /// <summary>
        /// Set from outside this class; it is not derived from Channel.
        /// </summary>
        private bool m_isLastElement;
        public bool IsLastElement
        {
            get => m_isLastElement;
            set
            {
                if (m_isLastElement == value) return;
                m_isLastElement = value;
                OnPropertyChanged(nameof(IsLastElement));
            }
        }
    }
}
