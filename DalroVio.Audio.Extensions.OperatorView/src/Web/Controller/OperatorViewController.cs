/*
 * Serves the operator view state under api/operatorview for authorized callers, and every call
 * delegates to the web service taken from the Caliburn IoC container. GET without an id returns
 * the whole state, GET with a Guid returns a single element, and PUT sets the state of one
 * element.
 */
using Caliburn.Micro;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using DalroVio.Audio.Extensions.OperatorView.Web.Service;
using System;
using MvcRoute = Microsoft.AspNetCore.Mvc.RouteAttribute;

namespace DalroVio.Audio.Extensions.OperatorView.Web.Controller
{
    [MvcRoute("api/operatorview")]
    [ApiController]
    [Authorize]
    public class OperatorViewController : ControllerBase
    {
        private readonly IOperatorViewWebService m_operatorViewWebService;

        public OperatorViewController()
        {
            m_operatorViewWebService = IoC.Get<IOperatorViewWebService>();
        }

        // api/operatorview
        public Dto.OwStateDto Get()
        {
            return m_operatorViewWebService.GetOwStatus();
        }

        // GET api/operatorview/{guid}
        [HttpGet("{id}")]
        public Dto.OwElementDto Get(Guid id)
        {
            return m_operatorViewWebService.GetOwStatus(id);
        }

        [HttpPut("{id}")]
        public IActionResult Put(Guid id, [FromBody] ResultWrapper value)
        {
            // StateValue is turned into text with ToString and parsed by Newtonsoft, with null
            // becoming an empty string.
            var deserializedObject = JsonConvert.DeserializeObject(value.StateValue?.ToString() ?? string.Empty);

            // When the service reports that the state could not be set, the response is 400.
            if (!m_operatorViewWebService.SetStatus(id, deserializedObject))
            {
                return BadRequest();
            }
            return Ok();
        }
    }

    public class ResultWrapper
    {
        public object StateValue { get; set; }
    }
}
