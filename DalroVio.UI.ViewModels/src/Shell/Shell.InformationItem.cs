/*
 * Stores the shell's current information item and raises a change notification for InformationItem
 * when it is replaced.
 */
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.UI.InformationItem;

namespace DalroVio.UI.ViewModels.Shell
{
    public partial class Shell
    {
        private IInformationItem m_InformationItem;
        
        /// <summary>
        /// Notifies only when a different instance is assigned.
        /// </summary>
        public IInformationItem InformationItem
        {
            get
            {
                return m_InformationItem;
            }
            set
            {
                // The operands are typed as an interface, so this is a reference comparison; an
                // equal but distinct instance still notifies, and setting null notifies only if an
                // item was held.
                if (m_InformationItem != value)
                {
                    m_InformationItem = value;
                    NotifyOfPropertyChange(() => InformationItem);
                }
            }
        }

    }
}
