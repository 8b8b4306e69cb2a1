/*
 * Exposes whether the current user has read access to the ACL entry named by AclId as the
 * change-notifying IsAccessible flag. The value is computed once on construction and again on
 * every user login, until Dispose(true) drops the login subscription. Derived states supply AclId
 * and may override InternalUpdateAcl, which runs right after IsAccessible is updated.
 */
using DalroVio.Events;
using DalroVio.MVVM;
using DalroVio.Security;
using System;

namespace Armonia.Workspace.States
{
    public abstract class AclRestrictedWorkspaceState : BaseWorkspaceState
    {
        protected AclRestrictedWorkspaceState(ViewModels.Workspace currentWorkspace)
            : base(currentWorkspace)
        {
            AccessManager.Instance.OnUserLoggedIn += AccessManager_OnUserLoggedIn;
            // This runs before the derived constructor body, so a derived AclId must not rely on
            // fields set there.
            UpdateAcl();
        }

        void AccessManager_OnUserLoggedIn(object sender, EventArgs e)
        {
            UpdateAcl();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                AccessManager.Instance.OnUserLoggedIn -= AccessManager_OnUserLoggedIn;
            base.Dispose(disposing);
        }

        #region ACL
        bool m_isAccessible;

        protected abstract string AclId { get; }

        public bool IsAccessible
        {
            get { return m_isAccessible; }
            private set
            {
                if (value == m_isAccessible) return;
                m_isAccessible = value;
                OnPropertyChanged("IsAccessible");
            }
        }

        protected virtual void InternalUpdateAcl() { }

        protected void UpdateAcl()
        {
            IsAccessible = AccessManager.Instance.Check(AclId, (int)AccessModes.Read);
            InternalUpdateAcl();
        }
        #endregion
    }
}
