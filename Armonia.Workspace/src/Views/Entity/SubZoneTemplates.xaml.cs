/*
 * Loads its XAML through a lazily created shared instance, and decides whether to consume
 * double-clicks on sub-zone elements by asking the workspace state about the sub-zone's root
 * entity.
 */
using Armonia.Workspace.ViewModels;
using DalroVio.Controls;
using DalroVio.Windows.Extensions;
using System.Windows;
using System.Windows.Input;

namespace Armonia.Workspace.Views.Entity
{
    using System.Windows;

    using Armonia.Workspace.ViewModels;

    public partial class SubZoneTemplates
    {
        private static SubZoneTemplates m_istance;

        public static SubZoneTemplates Istance => m_istance ?? (m_istance = new SubZoneTemplates());

        private SubZoneTemplates()
        {
            InitializeComponent();
        }

        #region Private Methods

        /// <summary>
        /// Takes the entity from the sender's DataContext when that is an ISubZone; otherwise the
        /// entity stays null and is still passed to CanShowDetails. The event is marked handled
        /// only when CanShowDetails returns true; if it returns false, the double-click continues
        /// to other handlers.
        /// </summary>
        private void Control_OnPreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DalroVio.Entities.IEntity entity = null;

            if (sender is FrameworkElement { DataContext: DalroVio.Audio.Common.Windows.Zones.SubZones.ISubZone subZone })
            {
                entity = subZone.RootEntity;
            }

            if (!WorkspaceHelper.WorkspaceViewModel.WorkspaceState.CanShowDetails(entity))
            {
                return;
            }

            e.Handled = true;
        }

        #endregion
    }
}
