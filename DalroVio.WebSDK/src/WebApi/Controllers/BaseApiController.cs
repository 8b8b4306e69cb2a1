using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;

namespace DalroVio.WebSDK.WebApi.Controllers
{
    /// <summary>
    /// Base of the program's API controllers: answers carry a JSON body written with the same
    /// serializer the SDK clients read with, or a plain message for errors.
    /// </summary>
    public abstract class BaseApiController : ControllerBase
    {
        /// <summary>
        /// A 200 answer with the value as JSON (run-time types, so derived members are kept).
        /// </summary>
        protected IActionResult OkResult(object value)
        {
            return Content(JsonConvert.SerializeObject(value), "application/json");
        }

        /// <summary>
        /// A 400 answer carrying the message.
        /// </summary>
        protected IActionResult BadResult(string message)
        {
            return BadRequest(message);
        }

        /// <summary>
        /// A 500 answer carrying the message.
        /// </summary>
        protected IActionResult InternalErrorResult(string message)
        {
            return StatusCode(StatusCodes.Status500InternalServerError, message);
        }
    }
}
