/*
 * Keeps a process-wide registry mapping each issued token to its user, which
 * BasicAuthenticationHandler checks on every request. Tokens are added one at a time and removed
 * by token, by user or all at once. AttachAccessManagerEvents ties removal to access manager
 * events, so a user edit or removal, or enabling access control, ends the affected sessions and
 * tells web clients to refresh. OvWebWorker attaches on start and clears and detaches on stop.
 */
using System.Collections.Generic;
using System.Linq;

using DalroVio.Events;
using DalroVio.Security;

namespace DalroVio.Audio.Extensions.OperatorView.Web.OAuth
{
    public class OperatorViewSessionManager
    {
        /// <summary>
        /// The first GetIstance call creates this instance, and later calls return it.
        /// </summary>
        private static OperatorViewSessionManager m_istance;

        /// <summary>
        /// This is static and shared by every instance. Every access holds UsersLoggedInLock.
        /// </summary>
        private static Dictionary<string, string> UsersLoggedIn = new Dictionary<string, string>();

        /// <summary>
        /// The lock object is separate and readonly, so RemoveAllUsersSessions can swap the
        /// dictionary reference while every caller still locks the same object.
        /// </summary>
        private static readonly object UsersLoggedInLock = new object();

        /// <summary>
        /// Only a switch to enabled clears sessions. Turning access control off leaves them in
        /// place.
        /// </summary>
        private void OnAccessControlChanged(object sender, System.EventArgs e)
        {
            if (AccessManager.Instance.IsAccessControlEnabled)
            {
                RemoveAllUsersSessions();
                OwWebHubWrapper.RefreshAll();
            }
        }

        private void OnAccessControlUserRemoved(object sender, EventArgsWrapper<string> e)
        {
            RemoveUserSessionByUser(e.Value);
            OwWebHubWrapper.RefreshAll();
        }

        private void OnAccessControlUserEdited(object sender, EventArgsWrapper<string> e)
        {
            RemoveUserSessionByUser(e.Value);
            OwWebHubWrapper.RefreshAll();
        }

        public void AddUserSession(string token, string user)
        {
            lock (UsersLoggedInLock)
            {
                // Dictionary.Add throws ArgumentException if the token is already registered.
                UsersLoggedIn.Add(token, user);
            }
        }

        public void AttachAccessManagerEvents()
        {
            // Detaching first means repeated calls subscribe each handler only once. Removing a
            // handler that is not subscribed does nothing.
            DetachAccessManagerEvents();

            AccessManager.Instance.OnAccessControlUserEdited += OnAccessControlUserEdited;
            AccessManager.Instance.OnAccessControlUserRemoved += OnAccessControlUserRemoved;
            AccessManager.Instance.OnAccessControlChanged += OnAccessControlChanged;
        }
        public void DetachAccessManagerEvents()
        {
            AccessManager.Instance.OnAccessControlUserEdited -= OnAccessControlUserEdited;
            AccessManager.Instance.OnAccessControlUserRemoved -= OnAccessControlUserRemoved;
            AccessManager.Instance.OnAccessControlChanged -= OnAccessControlChanged;
        }

        public static OperatorViewSessionManager GetIstance()
        {
            if (m_istance == null)
            {
                m_istance = new OperatorViewSessionManager();
            }

            return m_istance;
        }

        public bool IsTokenRegistered(string token)
        {
            lock (UsersLoggedInLock)
            {
                return UsersLoggedIn.ContainsKey(token);
            }
        }

        public void RemoveAllUsersSessions()
        {
            lock (UsersLoggedInLock)
            {
                UsersLoggedIn = new Dictionary<string, string>();
            }
        }

        public void RemoveUserSessionByToken(string token)
        {
            lock (UsersLoggedInLock)
            {
                // Remove ignores an unknown token, but the refresh below is still sent.
                UsersLoggedIn.Remove(token);
            }

            // notify all user about removed session

            OwWebHubWrapper.RefreshAll();
        }

        public void RemoveUserSessionByUser(string user)
        {
            lock (UsersLoggedInLock)
            {
                // ToList copies the matches first, because removing entries while enumerating the
                // dictionary would throw. This method sends no refresh itself; the event handlers
                // that call it send one afterwards.
                foreach (var usertoken in UsersLoggedIn.Where(usertoken => usertoken.Value == user).ToList())
                {
                    UsersLoggedIn.Remove(usertoken.Key);
                }
            }
        }
    }
}
