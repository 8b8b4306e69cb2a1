/*
 * A left-side workspace pane with a new Guid as its identity that exposes the RoomsManager
 * resolved from the IoC container and gives its parent the Workspace type.
 */
using Armonia.UI.ViewModels.Workspace;
using Armonia.UI.Workspace;
using Caliburn.Micro;
using DalroVio.Audio.Windows.Rooms;
using System;

namespace Armonia.Workspace.ViewModels
{
    public class SourcesNavigator : WorkspacePane
    {
        #region PROPERTIES
        public RoomsManager RoomsManager { get; private set; }
        #endregion

        #region CONSTRUCTORS
        public SourcesNavigator(Workspace parent)
            : base(Guid.NewGuid(), WorkspacePanePosition.Left)
        {
            Parent = parent;

            RoomsManager = IoC.Get<RoomsManager>();
        }
        #endregion

        #region NEW PROPERTIES
        /// <summary>
        /// Hides the base Parent with a Workspace-typed property; the getter casts, so a non-null
        /// base parent of any other type throws InvalidCastException.
        /// </summary>
        public new Workspace Parent
        {
            get { return (Workspace)base.Parent; }
            set { base.Parent = value; }
        }
        #endregion
    }
}
