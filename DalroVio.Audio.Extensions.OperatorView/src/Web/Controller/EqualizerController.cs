/*
 * Exposes the equalizer of the group tied to a magnifier under api/equalizer, for authorized
 * callers only. GET copies the group's name, mute, gain, delay and filter layers into an
 * OwEqualizerDto. PUT first normalizes the body's ObjectValue into a Newtonsoft-parsed object,
 * then hands the wrapper to SetValueFromWeb under a static lock. The web service is taken from the
 * Caliburn IoC container when the controller is constructed.
 */
using Caliburn.Micro;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Extensions.OperatorView.Web.Dto;
using DalroVio.Audio.Extensions.OperatorView.Web.Service;
using System;
using System.Linq;

namespace DalroVio.Audio.Extensions.OperatorView.Web.Controller
{
    [Route("api/equalizer")]
    [ApiController]
    [Authorize]
    public partial class EqualizerController : ControllerBase
    {
        private readonly IOperatorViewWebService m_operatorViewWebService;
        public EqualizerController()
        {
            m_operatorViewWebService = IoC.Get<IOperatorViewWebService>();
        }

        /// <summary>
        /// Splits a flat filter id into a layer index and a block id, at 32 filters per layer. For
        /// example, id 70 gives layer 2 and block "filters.6". The result is null when no shelf
        /// filter in that layer carries that id.
        /// </summary>
        private DualRaisedCosineShelfFilter getFilterFromId(ref Common.Groups.IAdvancedGroup assignedGroup, int filterId)
        {
            int layer = filterId / 32;
            string filterBlockId = $"filters.{filterId - layer * 32}";
            return assignedGroup.Equalizer.Layers[layer].Filters.OfType<DualRaisedCosineShelfFilter>().FirstOrDefault(x => x.Id == filterBlockId);
        }

        /// <summary>
        /// Clamps a requested gain into the range allowed for the shelf type. The upper bound is
        /// always 15. The lower bound is -30 for LOWSHELF2, -40 for LOWSHELF3 and -15 otherwise.
        /// For example, LOWSHELF2 with -35 gives -30, and any type with 20 gives 15.
        /// </summary>
        private double getValidMinGainFromType(Common.Filters.Enums.DualRaisedCosineShelfType type, double choosedValue)
        {
            var maxGain = 15.0;
            var minGain = -15.0;
            if (type == Common.Filters.Enums.DualRaisedCosineShelfType.LOWSHELF2)
            {
                minGain = -30.0;
            }
            else if (type == Common.Filters.Enums.DualRaisedCosineShelfType.LOWSHELF3)
            {
                minGain = -40;
            }

            return Math.Min(Math.Max(minGain, choosedValue), maxGain);
        }

        // PUT api/equalizer?magnifierId={magnifierId}
        [HttpPut()]
        public IActionResult Put([FromQuery] Guid magnifierId, [FromBody] ResultEQWrapper value)
        {
            try
            {
                var assignedGroup = m_operatorViewWebService.GetAdvancedGroup(magnifierId);

                string jsonString = string.Empty;

                // When the binder yields a JsonElement, GetRawText keeps the exact JSON, including
                // the quotes around string values that ToString on a JsonElement drops. Any other
                // value falls back to ToString, and null becomes an empty string.
                if (value.ObjectValue is System.Text.Json.JsonElement)
                {
                    System.Text.Json.JsonElement jsonElement = (System.Text.Json.JsonElement)value.ObjectValue;
                    jsonString = jsonElement.GetRawText();
                }
                else
                {
                    jsonString = value.ObjectValue?.ToString() ?? String.Empty;
                }

                // Replaces ObjectValue with Newtonsoft's parsed form, so the code that applies it
                // sees the same object shape whichever binder filled the body.
                value.ObjectValue = Newtonsoft.Json.JsonConvert.DeserializeObject(jsonString);
                // The lock object is static, so PUTs coming from separate controller instances,
                // one per request, are applied one at a time.
                lock (Lock)
                {
                    SetValueFromWeb(ref assignedGroup, value);
                }
                return Ok();
            }
            catch (Exception)
            {
                // Any failure, such as malformed JSON or an unknown magnifier, becomes a bare 500.
                return StatusCode(500);
            }
        }

        [HttpGet()]
        public IActionResult Get([FromQuery] Guid magnifierId)
        {
            var assignedGroup = m_operatorViewWebService.GetAdvancedGroup(magnifierId);
            // An unknown magnifier yields a 500 whose body is an exception object.
            if (assignedGroup == null)
            {
                return StatusCode(500, new Exception($"Group not found!"));
            }

            var equalizerDto = new OwEqualizerDto()
            {
                name = assignedGroup.Equalizer.Group.Name,
                muteValue = assignedGroup.Mute.EditableState,
                gainValue = assignedGroup.Equalizer.Gain.EditableState,
                delayValue = assignedGroup.Equalizer.Delay.EditableState,
            };

            equalizerDto.LoadFiltersLayers(assignedGroup.Equalizer.Layers);

            return Ok(equalizerDto);
        }

        private static readonly object Lock = new object();
    }

    /// <summary>
    /// Request body for PUT. Put rewrites ObjectValue in place before passing the wrapper on.
    /// </summary>
    public class ResultEQWrapper
    {
        public string ObjectType { get; set; }

        public object ObjectValue { get; set; }
    }
}
