using DalroVio.Audio.Extensions.OperatorView.Web.Controller;
using DalroVio.Audio.Extensions.OperatorView.Web.OAuth;
using Microsoft.AspNetCore.Mvc;
using Xunit;

namespace Armonia.Tests.OperatorView;

public class TokenControllerTests
{
    class Users : IUserService
    {
        public Task<UserAuthResponse> Authenticate(string username, string password) =>
            Task.FromResult(username == "op" && password == "pw" ? new UserAuthResponse { Id = "1", UserName = username, Token = "t" } : null);
    }

    [Theory]
    [InlineData("op", "pw", true)]
    [InlineData("op", "bad", false)]
    public async Task AuthenticateAnswersTokenOrBadRequest(string user, string pwd, bool ok)
    {
        var result = await new TokenController(new Users()).Authenticate(new TokenController.AuthenticateModel { Username = user, Password = pwd });
        if (ok)
            Assert.Equal("t", Assert.IsType<UserAuthResponse>(Assert.IsType<OkObjectResult>(result).Value).Token);
        else
            Assert.IsType<BadRequestObjectResult>(result);
    }
}
