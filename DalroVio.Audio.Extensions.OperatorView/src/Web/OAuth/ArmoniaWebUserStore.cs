/*
 * Identity user store that builds ArmoniaWebUser objects on demand from the shared access manager
 * rather than loading them from storage. FindByNameAndPasswordAsync checks the credentials against
 * AccessManager.Instance when access control is enabled. On success it returns a new user with the
 * id reported by that check, the given name and an empty claim list. SetNewSessiontokenAsync hands
 * the user back unchanged.
 */
using System.Threading.Tasks;
using Microsoft.AspNet.Identity;
using DalroVio.Security;
using System.Collections.Generic;

namespace DalroVio.Audio.Extensions.OperatorView.Web.OAuth
{
    public class ArmoniaWebUserStore :
        IUserStore<ArmoniaWebUser>
    {
        public Task<ArmoniaWebUser> FindByNameAndPasswordAsync(string userName, string password)
        {
            IAccessManager l_accessManager = AccessManager.Instance;
            // With no access manager instance there is nothing to check against, so no user is
            // returned.
            if(l_accessManager == null)
                return Task.FromResult<ArmoniaWebUser>(null);

            string l_userId = "";
            // When access control is disabled, the credentials are not checked and l_userId keeps
            // its initial value. Otherwise any result other than AUTH_OK yields a null user.
            if(l_accessManager.IsAccessControlEnabled 
                && l_accessManager.CheckAuthorization(userName, password, "ARMONIA.PLUGINS.f826654e-e517-4fc3-ac4e-17ed9089c290", 2, out l_userId) != enAuthorizationResult.AUTH_OK)
            {
                return Task.FromResult<ArmoniaWebUser>(null);
            }

            // A fresh user object is built on each call, so two logins with the same name give
            // separate instances.
            ArmoniaWebUser l_newUser = new ArmoniaWebUser()
            {
                Id = l_userId,
                UserName = userName,
                UserMailAddress = string.Empty,
                Claims = GetClaimForUser(l_userId)
            };

            return Task.FromResult<ArmoniaWebUser>(l_newUser);
        }

        private List<string> GetClaimForUser(string userId)
        {
            List<string> l_lstClaims = new List<string>();
            return l_lstClaims;
        }

        /// <summary>
        /// Returns the same user object, with no token stored or changed.
        /// </summary>
        public Task<ArmoniaWebUser> SetNewSessiontokenAsync(ArmoniaWebUser user, string remoteAddr, string httpXForwaredFor)
        {
            return Task.FromResult<ArmoniaWebUser>(user);
        }

        public Task<bool> UserIsAlreadyLoggedAsync(string userName)
        {
            throw new System.NotImplementedException();
        }

        public Task CreateAsync(ArmoniaWebUser user)
        {
            throw new System.NotImplementedException();
        }

        public Task DeleteAsync(ArmoniaWebUser user)
        {
            throw new System.NotImplementedException();
        }

        public void Dispose()
        {
        }

        public Task<ArmoniaWebUser> FindByIdAsync(string userId)
        {
            throw new System.NotImplementedException();
        }

        public Task<ArmoniaWebUser> FindByNameAsync(string userName)
        {
            throw new System.NotImplementedException();
        }

        public Task UpdateAsync(ArmoniaWebUser user)
        {
            throw new System.NotImplementedException();
        }
    }

    /// <summary>
    /// User built by FindByNameAndPasswordAsync, which fills Id, UserName and Claims.
    /// </summary>
    public class ArmoniaWebUser :
        IUser
    {
        public string Id { get; set; }
        public string UserName { get; set; }
        public string UserMailAddress { get; set; }

        public List<string> Claims { get; set; }

        /// <summary>
        /// Leaves identity creation to the given manager, passing this user and the requested
        /// authentication type.
        /// </summary>
        public async Task<System.Security.Claims.ClaimsIdentity> GenerateUserIdentityAsync(UserManager<ArmoniaWebUser> manager, string authenticationType)
        {
            System.Security.Claims.ClaimsIdentity userIdentity = await manager.CreateIdentityAsync(this, authenticationType);
            return userIdentity;
        }
    }
}
