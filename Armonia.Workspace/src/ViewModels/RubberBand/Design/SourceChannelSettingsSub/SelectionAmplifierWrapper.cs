/*
 * Pairs an entity with a selection flag for SourceChannelSettingsNotDante. Turning the flag on can
 * be vetoed by the parent, and each accepted change is reported to the parent before the property
 * change is raised.
 */
using DalroVio.BaseImplementations;
using DalroVio.Entities;

namespace Armonia.Workspace.ViewModels.RubberBand.Design.SourceChannelSettingsSub
{
    public class SelectionAmplifierWrapper : PropertyChangedBase
    {
        #region Private Members

        private bool m_isSelected;
        private readonly SourceChannelSettingsNotDante m_parent;

        #endregion

        #region Public Members

        public bool IsSelected
        {
            get
            {
                return m_isSelected;
            }
            set
            {
                if(m_isSelected == value)
                {
                    return;
                }
                // Only selecting is checked against the parent, so deselecting is always accepted.
                // A rejected selection leaves the flag unchanged and raises no notification.
                if(value && !m_parent.CanBeSelectedAmplifier())
                {
                    return;
                }
                m_isSelected = value;
                // The field is updated first, so the parent sees the new value when it reacts.
                m_parent.AmplifierSelectionChanged();
                OnPropertyChanged("IsSelected");
            }
        }

        public IEntity Entity
        {
            get;
            private set;
        }

        #endregion

        #region Constructor

        public SelectionAmplifierWrapper(SourceChannelSettingsNotDante parent, IEntity entity)
        {
            m_parent = parent;
            Entity = entity;
        }

        #endregion
    }
}
