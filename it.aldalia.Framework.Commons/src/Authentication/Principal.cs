/*
 * Implements IPrincipal as an anonymous principal: the only constructor leaves the identity null
 * and the role mask zero, and IsInRole returns false for any role name.
 */
using System.Security.Principal;

namespace it.aldalia.Framework.Commons.Authentication
{
    public class Principal : IPrincipal
    {
        private Identity _identity;
        private int _rolesMask;

        private int getRolesMask()
        {
            return _rolesMask;
        }

        #region IPrincipal Members

        /// <summary>
        /// Returns the stored identity, which is null for a principal built by the default
        /// constructor.
        /// </summary>
        public System.Security.Principal.IIdentity Identity
        {
            get { return _identity; }
        }

        public bool IsInRole(string role)
        {
            return false;

        }

        #endregion

        /// <summary>
        ///  Costruttore di default. 
        ///  Viene creato un anonymous principal. Questo onercorda che questa applicazione supporta anche clients
        ///  che non sono in grado di identificarsi
        /// </summary>
        public Principal()
        {
            _identity = null;
            _rolesMask = 0x0;
        }
    }

}
