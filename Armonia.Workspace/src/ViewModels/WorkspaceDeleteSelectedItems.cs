/*
 * Status bar item docked at the bottom with priority 25. It holds the workspace resolved from IoC
 * when the item is built, and its setter raises change notification only when the reference
 * actually changes.
 */
using System;
using System.ComponentModel.Composition;
using Armonia.Common;
using Armonia.UI.ViewModels.StatusBar;
using Armonia.UI.Workspace;
using Caliburn.Micro;
using DalroVio.MVVM.Enums;

namespace Armonia.Workspace.ViewModels
{
    [Export(typeof(WorkspaceDeleteSelectedItems))]
    public class WorkspaceDeleteSelectedItems: StatusBarItem
    {
        private Workspace m_workspace;

        public Workspace Workspace
        {
            get => m_workspace;

            set
            {
                if (value == m_workspace) return;
                m_workspace = value;
                NotifyOfPropertyChange(nameof(Workspace));
            }
        }


        public WorkspaceDeleteSelectedItems()
            : base(new Guid("5787F583-EB06-4EF4-B11D-388A3672EC77"))
        {
            Priority = 25;
            DockSide = DockSide.Bottom;
            // The cast throws InvalidCastException if the registered IWorkspace is not a
            // Workspace.
            Workspace = (Workspace)IoC.Get<IWorkspace>();
        }
    }
}
