/*
 * A status bar item, exported through MEF, that docks on the right with priority 30 and holds the
 * workspace resolved from the IoC container at construction.
 */
using System;
using Armonia.UI.ViewModels.StatusBar;
using Armonia.UI.Workspace;

using DalroVio.Audio.Entities;
using DalroVio.Audio.Windows.InstallSys;
using DalroVio.MVVM.Enums;

using System.ComponentModel.Composition;

namespace Armonia.Workspace.ViewModels
{
    [Export(typeof(WorkspaceMuteAll))]
    public class WorkspaceMuteAll : StatusBarItem
    {
        private Workspace m_workspace;

        /// <summary>
        /// The cast throws InvalidCastException if the registered IWorkspace is not a Workspace.
        /// </summary>
        public WorkspaceMuteAll()
            : base(new Guid("30334645-4480-4FB9-8463-5DA42131B606"))    //Don't change this GUID!!!
        {
            Priority = 30;
            DockSide = DockSide.Right;
            Workspace = (Workspace)Caliburn.Micro.IoC.Get<IWorkspace>();
        }

        /// <summary>
        /// The setter raises a notification only when a different instance is assigned.
        /// </summary>
        public Workspace Workspace
        {
            get { return m_workspace; }
            set
            {
                if (value == m_workspace)
                    return;
                m_workspace = value;
                NotifyOfPropertyChange(() => Workspace);
            }
        }     
    }
}
