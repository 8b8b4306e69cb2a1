/*
 * Base pane view model that ties a pane to an IWorkspace parent and tracks whether the pane is
 * that workspace's active item. Assigning Parent goes through SetParent, which rejects values that
 * are not workspaces. OnParentChanged then moves the PropertyChanged subscription from the old
 * workspace to the new one, so ActiveItem changes raise IsSelected notifications. Guid and
 * Position are fixed at construction, apart from UpdateGuid for subclasses, and closing the pane
 * drops its subscription to the current parent.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq.Expressions;
using Armonia.UI.Workspace;
using Caliburn.Micro;
using DalroVio.MVVM.Interfaces;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.MVVM.Windows.Interfaces;

namespace Armonia.UI.ViewModels.Workspace
{
    /// <summary>
    /// A workspace panes for the audio workspace (<see cref="IWorkspace"/>).
    /// Can be placed on either the left or right hand side.
    /// </summary>
    public class WorkspacePane : LocalizableScreen, IWorkspacePane, ISurvivable
    {
        public new IWorkspace Parent
        {
            get { return (IWorkspace) base.Parent; }
            set { this.SetParent(value); }
        }

        private System.Uri m_imageUri;

        public System.Uri ImageUri
        {
            get { return this.m_imageUri; }
            set
            {
                if (this.m_imageUri == value)
                    return;

                this.m_imageUri = value;
                this.NotifyOfPropertyChange(() => this.ImageUri);
            }
        }

        public System.Globalization.CultureInfo Culture => this.GetCurrentCulture();

        bool ISurvivable.CanSurviveDeactivation
        {
            get { return true; }
        }

        public System.Guid Guid { get; private set; }
        public WorkspacePanePosition Position { get; private set; }
        public virtual bool IsEnabled => true;

        private bool m_isVisible;

        public bool IsVisible
        {
            get { return this.m_isVisible; }
            set
            {
                if (value == this.m_isVisible)
                    return;

                this.m_isVisible = value;
                this.NotifyOfPropertyChange("IsVisible");
            }
        }

        /// <summary>
        /// Both accessors need a non-null Parent. Setting false is ignored. Setting true first
        /// calls WorkspacePanePropertyChanging("ActiveItem") on the workspace, and a true result
        /// cancels the change.
        /// </summary>
        public bool IsSelected
        {
            get {return this.Parent.ActiveItem == this; }
            set
            {
                if (value && this.Parent.ActiveItem != this)
                {
                    if (this.Parent.WorkspacePanePropertyChanging("ActiveItem"))
                        return;

                    this.Parent.ActiveItem = this;
                }
            }
        }
        /// <summary>
        /// A null guid yields a freshly generated one, so subclasses can pass null when their
        /// content carries no identity.
        /// </summary>
        public WorkspacePane(Guid? guid, WorkspacePanePosition position)
        {
            this.Guid = guid ?? System.Guid.NewGuid();
            this.Position = position;
        }

        /// <summary>
        /// Only ActiveItem changes are handled; subclasses can override onActiveItemChanged to
        /// react beyond the IsSelected notification.
        /// </summary>
        protected virtual void parentWorkspace_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ActiveItem")
            {
                this.onActiveItemChanged();
            }
        }

        protected virtual void onActiveItemChanged()
        {
            this.NotifyOfPropertyChange(() => this.IsSelected);
        }

        /// <summary>
        /// Culture is computed from GetCurrentCulture and has no backing field, so it needs an
        /// explicit notification when the culture changes.
        /// </summary>
        protected override void OnCultureChanged(CultureInfo oldCulture, CultureInfo newCulture)
        {
            base.OnCultureChanged(oldCulture, newCulture);

            this.NotifyOfPropertyChange(() => this.Culture);
        }

        /// <summary>
        /// The handler is removed from the old workspace before it is added to the new one, so a
        /// re-parented pane stops reacting to the workspace it left.
        /// </summary>
        protected override void OnParentChanged(object oldValue, object newValue)
        {
            if (oldValue is IWorkspace old)
            {
                old.PropertyChanged -= this.parentWorkspace_PropertyChanged;
            }

            if (newValue is IWorkspace val)
            {
                val.PropertyChanged += this.parentWorkspace_PropertyChanged;
            }

            base.OnParentChanged(oldValue, newValue);
        }

        /// <summary>
        /// Null is allowed so the pane can be detached. Any other value that is not an IWorkspace
        /// throws InvalidOperationException before the base logic runs.
        /// </summary>
        protected override bool SetParent(object value)
        {
            if (value != null && !(value is IWorkspace))
            {
                throw new InvalidOperationException(string.Format("The parent of a {0} can only be a {1}",
                                                                  base.GetType(), typeof (IWorkspace)));
            }

            return base.SetParent(value);
        }

        protected void UpdateGuid(System.Guid newGuid)
        {
            this.Guid = newGuid;
        }

        /// <summary>
        /// Unsubscribing on close matters because the workspace's event holds a reference to the
        /// pane's handler.
        /// </summary>
        protected override void OnDeactivate(bool close)
        {
            if (close)
            {
                if (this.Parent != null)
                    this.Parent.PropertyChanged -= this.parentWorkspace_PropertyChanged;
            }

            base.OnDeactivate(close);
        }
    }
}
