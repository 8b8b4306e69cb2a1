/*
 * Toolbar view model for the installation views pane, whose delete action works only on the
 * WebViews section. CanDeleteEntities is true only while WebViews is the parent's active item, and
 * it is recomputed at construction and on each ActiveItem change the parent reports.
 * DeleteSelectedItems forwards to WebViews only when that flag is set and the shell is not locking
 * user interaction.
 */
using System.ComponentModel;

using Armonia.UI.Shell;

using Caliburn.Micro;

using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Extensions.InstallationViews.Interfaces;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls.UIControls;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels.Properties;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows;

namespace DalroVio.Audio.Extensions.InstallationViews.ViewModels
{
    public class InstallationViewsToolbar : LocalizableScreen, IChild<InstallationViews>
    {
        private bool m_canDeleteEntities;

        /// <summary>
        /// Hides the base Parent with a typed view; the cast throws if base.Parent is ever set to
        /// an object of another type.
        /// </summary>
        public new InstallationViews Parent
        {
            get => ( InstallationViews )base.Parent;
            set => base.Parent = value;
        }

        public bool CanDeleteEntities
        {
            get => m_canDeleteEntities;
            // The equality check stops repeated updates with an unchanged value from raising the
            // property change, so CanDeleteEntities bindings see only real changes.
            set
            {
                if ( m_canDeleteEntities == value )
                {
                    return;
                }

                m_canDeleteEntities = value;
                NotifyOfPropertyChange( () => CanDeleteEntities );
            }
        }

        public IShell Shell { get; }

        #region Constructors

        public InstallationViewsToolbar( InstallationViews installationViews )
        {
            Parent = installationViews;
            // The subscription keeps the flag in step with later ActiveItem changes, and the
            // initial update covers whichever section is active when the toolbar is built.
            Parent.PropertyChanged += Parent_PropertyChanged;

            Shell = IoC.Get<IShell>();

            updateCanDelete();
        }

        private void Parent_PropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            switch ( e.PropertyName )
            {
                case nameof( InstallationViews.ActiveItem ):
                    updateCanDelete();
                    break;
            }
        }

        #endregion Constructors

        #region Toolbar Button Actions

        public void DeleteSelectedItems()
        {
            // Both conditions are checked again on each call, so the action does nothing while
            // deletion is off or the shell is locked.
            if ( !CanDeleteEntities || Shell.LockUserInteraction )
            {
                return;
            }

            Parent.WebViews.DeleteSelectedItems();
        }

        #endregion Toolbar Button Actions

        private void updateCanDelete()
        {
            CanDeleteEntities = ReferenceEquals( Parent.ActiveItem, Parent.WebViews );
        }
    }
}
