/*
 * Issues bearer tokens. POST token/authenticate takes a form-encoded username and password, passes
 * them to the injected user service and returns its response. A null result maps to 400. The class
 * requires authorization by default, and both actions shown opt out with AllowAnonymous.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using DalroVio.Audio.Extensions.OperatorView.Web.OAuth;
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using MvcRoute = Microsoft.AspNetCore.Mvc.RouteAttribute;

namespace DalroVio.Audio.Extensions.OperatorView.Web.Controller
{
    [MvcRoute("token")]
    [Authorize]
    [ApiController]
    public class TokenController : ControllerBase
    {
        private readonly IUserService _userService;

        public TokenController(IUserService userService)
        {
            _userService = userService;
        }

        [AllowAnonymous]
        [HttpPost("authenticate")]
        [Consumes("application/x-www-form-urlencoded")]
        public async Task<IActionResult> Authenticate([FromForm] AuthenticateModel model)
        {
            // Because of the Required attributes and ApiController, a missing username or password
            // is rejected with an automatic 400 before this line runs.
            var response = await _userService.Authenticate(model.Username, model.Password);

            if (response == null)
                return BadRequest("Username or password is incorrect");

            return Ok(response);
        }

        [AllowAnonymous]
        public async Task<IActionResult> Get()
        {
            return Ok("hey");
        }

        public class AuthenticateModel
        {
            [Required]
            public string Username { get; set; }

            [Required]
            public string Password { get; set; }
        }
    }
}
