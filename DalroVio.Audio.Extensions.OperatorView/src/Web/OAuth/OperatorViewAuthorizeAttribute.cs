/*
 * Web API authorization filter that lets every request through when access control is off.
 * Otherwise it requires an Authorization header whose parameter is a token known to
 * OperatorViewSessionManager. The other overrides just call AuthorizeAttribute, so the base flow
 * stays as it is. In that flow, a false result from IsAuthorized leads to
 * HandleUnauthorizedRequest and a 401 response.
 */
using DalroVio.Security;
using System.Threading.Tasks;

namespace DalroVio.Audio.Extensions.OperatorView.Web.OAuth
{
    public class OperatorViewAuthorizeAttribute : System.Web.Http.AuthorizeAttribute
    {
        public override void OnAuthorization(System.Web.Http.Controllers.HttpActionContext  actionContext)
        {
            base.OnAuthorization(actionContext);

        }

        public override Task OnAuthorizationAsync(System.Web.Http.Controllers.HttpActionContext actionContext, System.Threading.CancellationToken cancellationToken)
        {
            Task l_return = base.OnAuthorizationAsync(actionContext, cancellationToken);
            return l_return;
        }

        protected override void HandleUnauthorizedRequest(System.Web.Http.Controllers.HttpActionContext actionContext)
        {
            base.HandleUnauthorizedRequest(actionContext);
        }

        protected override bool IsAuthorized(System.Web.Http.Controllers.HttpActionContext actionContext)
        {
            if(!AccessManager.Instance.IsAccessControlEnabled)
                return true;

            // A request with no Authorization header has no token to look up and is refused.
            if(actionContext.Request.Headers.Authorization == null)
                return false;

            // Only Parameter is checked, so the scheme part of the header, such as Bearer, is
            // ignored.
            bool result = OperatorViewSessionManager.GetIstance().IsTokenRegistered(actionContext.Request.Headers.Authorization.Parameter);
            return result;
        }
    }
}
