using System;
using System.Collections.Generic;
using Armonia.UI.Shell;
using Caliburn.Micro;
using DalroVio.Audio.Common.InstallSys;
using DalroVio.ComponentModel;
using DalroVio.Entities;

namespace Armonia.UI.Workspace
{
    /// <summary>
    /// The audio workspace: the shell pane that shows the system's entities and conducts the workspace panes
    /// (navigators on the left and bottom, entity details on the right).
    /// </summary>
    public interface IWorkspace : IMainShellPane, IViewAware
    {
        /// <summary>
        /// Raised before a workspace property (the active pane, the workspace state) changes; a handler may cancel it.
        /// </summary>
        event EventHandler<PropertyChangingEventArgs<object>> PropertyChanging;

        /// <summary>
        /// Raised when a selection started with <see cref="SelectEntity{T}"/> ends: the chosen entities, or null when cancelled.
        /// </summary>
        event EventHandler<List<IEntity>> OnExternalSelectionDone;

        /// <summary>
        /// The workspace pane shown now.
        /// </summary>
        IWorkspacePane ActiveItem { get; set; }

        /// <summary>
        /// The plug-in that offers the discovered devices to match with the workspace's offline entities.
        /// </summary>
        IWsMatchPlugin MatchPlugin { get; set; }

        /// <summary>
        /// The pane of the interactive tuning (custom curves) plug-in.
        /// </summary>
        IWorkspacePane InteractiveTuningPlugin { get; set; }

        /// <summary>
        /// Asks the workspace's listeners whether a pane property may change; true when the change is vetoed.
        /// </summary>
        bool WorkspacePanePropertyChanging(string propertyName);

        /// <summary>
        /// Lets the user pick entities of type <typeparamref name="T"/> in the workspace for <paramref name="sender"/>,
        /// starting from <paramref name="entities"/>; the result comes back through <see cref="OnExternalSelectionDone"/>.
        /// </summary>
        void SelectEntity<T>(object sender, string title, string itemName, IEnumerable<T> entities) where T : IEntity;

        /// <summary>
        /// Shows the workspace with <paramref name="entity"/> selected.
        /// </summary>
        void SelectEntityInWorkspace(IEntity entity);

        /// <summary>
        /// Shows the workspace with <paramref name="viewsHost"/> selected; with <paramref name="locating"/> the
        /// workspace enters the mode that locates the views host and offers to go back.
        /// </summary>
        void SelectViewsHostInWorkspace(IViewsHost viewsHost, bool locating = false);
    }
}
