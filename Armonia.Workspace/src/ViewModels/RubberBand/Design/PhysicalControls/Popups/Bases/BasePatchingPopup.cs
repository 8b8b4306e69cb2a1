/*
 * Provides the shared state of a patching popup: the selected entity, a search text and a
 * multiselect flag, each raising a change notification only when its value changes. Event wiring
 * follows the activation lifecycle: OnActivate runs base activation and then AttatchEvents, and
 * OnDeactivate runs DetachEvents before base deactivation. The hooks and the None click handler
 * are empty here, so subclasses supply the actual subscriptions and behaviour.
 */
using System.Windows.Input;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Collections.ObjectModel;

namespace Armonia.Workspace.ViewModels.RubberBand.Design.PhysicalControls.Popups.Bases
{
    public class BasePatchingPopup<TEntity> : BasePopup, IPhysicalPopupBase<TEntity> where TEntity : class
    {
        #region [ Fields ]

        private bool m_multiselect;
        private string m_searchFilter;
        private TEntity m_selectedPhysical;

        #endregion

        #region [ Properties ]

        public TEntity SelectedPhysical
        {
            get
            {
                return m_selectedPhysical;
            }
            set
            {
                // The comparison is by reference, so assigning a different instance that compares
                // equal still counts as a change and raises a notification.
                if(ReferenceEquals(m_selectedPhysical, value))
                    return;
                m_selectedPhysical = value;
                NotifyOfPropertyChange(() => SelectedPhysical);
            }
        }

        public string SearchFilter
        {
            get
            {
                return m_searchFilter;
            }
            set
            {
                // Strings compare by value, so re-entering the same text does nothing, while null
                // and an empty string count as different.
                if(m_searchFilter == value)
                    return;
                m_searchFilter = value;
                NotifyOfPropertyChange(() => SearchFilter);
            }
        }

        public bool Multiselect
        {
            get
            {
                return m_multiselect;
            }
            set
            {
                if(m_multiselect == value)
                    return;
                m_multiselect = value;
                NotifyOfPropertyChange(() => Multiselect);
            }
        }
        
        #endregion

        #region [ Ctor ]

        public BasePatchingPopup(Workspace currentWorkspace)
            : base(currentWorkspace)
        {
        }

        #endregion

        #region [ Methods ]

        public virtual void None_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        protected virtual void AttatchEvents()
        {
        }

        protected virtual void DetachEvents()
        {
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // Subscribing after base activation and unsubscribing before base deactivation keeps
            // the handlers attached only while the popup is active.
            AttatchEvents();
        }

        protected override void OnDeactivate(bool close)
        {
            DetachEvents();
            base.OnDeactivate(close);
        }
        
        #endregion
    }
}
