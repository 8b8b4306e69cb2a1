/*
 * Identity user manager over ArmoniaWebUserStore that passes name-and-password lookup and
 * session-token setting straight through to that store.
 */
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.Owin;
using DalroVio.Security;
using System;
using System.Threading.Tasks;

namespace DalroVio.Audio.Extensions.OperatorView.Web.OAuth
{
    // Configure the application user manager which is used in this application.
    public class ArmoniaWebUserManager : UserManager<ArmoniaWebUser>
    {
        private readonly ArmoniaWebUserStore m_store;

        public ArmoniaWebUserManager(IUserStore<ArmoniaWebUser> store)
            : base(store)
        {
            // The store is kept as its concrete type for the two pass-through calls, so a store of
            // any other type makes this cast throw InvalidCastException.
            m_store = (ArmoniaWebUserStore)store;
        }

        /// <summary>
        /// Factory pairing the manager with a new store; no validators or token providers are
        /// configured here.
        /// </summary>
        public static ArmoniaWebUserManager Create()
        {
            var manager = new ArmoniaWebUserManager(new ArmoniaWebUserStore());

            return manager;
        }

        internal async Task<ArmoniaWebUser> FindByNameAndPasswordAsync(string userName, string password)
        {
            return await m_store.FindByNameAndPasswordAsync(userName, password);
        }

        internal async Task<ArmoniaWebUser> SetNewSessiontokenAsync(ArmoniaWebUser user, string remoteAddr, string xForwarderFor)
        {
            return await m_store.SetNewSessiontokenAsync(user, remoteAddr, xForwarderFor);
        }
    }
}
