/*
 * Exposes an HTTP PUT endpoint at "instance/signal-new" through which a later instance hands its
 * command-line arguments to the first instance. The body's string array goes to the handler's
 * SignalNewInstance, and the endpoint answers OK when a subscriber received it, otherwise an
 * internal error result.
 */
using System.ComponentModel.Composition;

using Microsoft.AspNetCore.Mvc;

using DalroVio.WebSDK.WebApi.Controllers;

namespace DalroVio.Windows.InstanceAware
{
    [ApiController]
    [Route(NAME)]
    public class InstanceAwareController : BaseApiController
    {
        public const string NAME = "instance";
        public const string SIGNAL_NEW_NAME = "signal-new";
    
        private readonly BaseInstanceAwareHandler m_handler;

        [ImportingConstructor]
        public InstanceAwareController(BaseInstanceAwareHandler handler)
        {
            m_handler = handler;
        }
    
        [HttpPut(SIGNAL_NEW_NAME)]
        public IActionResult SignalNewInstance([FromBody] string[]? args)
        {
            // SignalNewInstance returns false only when nothing is subscribed to
            // NewInstanceSignaled.
            if (!m_handler.SignalNewInstance(args))
            {
                return InternalErrorResult("Internal server error");
            }

            return Ok();
        }
    }
}
