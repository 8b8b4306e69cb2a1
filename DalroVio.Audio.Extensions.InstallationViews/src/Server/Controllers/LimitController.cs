/*
 * Serves read-only gain ranges over HTTP under the limit route for sources, speakers, zones and
 * subzones. Source and speaker ranges are fixed constants. Zone and subzone ranges are read from
 * the audio system's entities, which are resolved through the IoC container on each request and
 * shaped by the two private helpers. Each "all" endpoint pairs a default range with a list of
 * per-entity ranges. Each single-id endpoint falls back to the default range when nothing matches,
 * so lookups always answer with an OK result rather than an error.
 */
using DalroVio.Audio.Windows;
using Caliburn.Micro;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Common.Windows.Zones.SubZones;
using DalroVio.Audio.Extensions.InstallationViews.Server.Models;
using DalroVio.WebSDK.WebApi.Controllers;
using System.Linq;
using System.Threading.Tasks;

namespace DalroVio.Audio.Extensions.InstallationViews.Server.Controllers
{
    [Route("limit")]
    public class LimitController : BaseApiController
    {
        /// <summary>
        /// Uses the zone's own min and max only when its limit switch is on. Otherwise it returns
        /// the same range as the zone default, so a zone with limits disabled differs from the
        /// default only by carrying its ZoneId.
        /// </summary>
        private SpecificLimit getZoneGainLimit(IZone zone)
        {
            double min, max;

            if (zone.GainLimitsEnable.EditableState)
            {
                min = zone.MinGainLimit.EditableState;
                max = zone.MaxGainLimit.EditableState;
            }
            else
            {
                // Min 0 and max at the linear equivalent of 0 dB match the default in
                // GetAllZonesGainLimit and the not-found case of GetZoneGainLimit(uint), so these
                // values must be changed together.
                min = 0;
                max = Mathematics.ConversionHelper.DbToLinear(0d);
            }

            return new SpecificLimit() { Min = min, Max = max, Id = zone.ZoneId };
        }

        /// <summary>
        /// Mirrors getZoneGainLimit for subzones, tagging the result with SubZoneId instead of
        /// ZoneId.
        /// </summary>
        private SpecificLimit getSubZoneGainLimit(ISubZone subZone)
        {
            double min, max;

            if (subZone.GainLimitsEnable.EditableState)
            {
                min = subZone.MinGainLimit.EditableState;
                max = subZone.MaxGainLimit.EditableState;
            }
            else
            {
                // Same fallback as the subzone defaults in GetAllSubZonesGainLimit and
                // GetSubZoneGainLimit(uint); keep them in step.
                min = 0;
                max = Mathematics.ConversionHelper.DbToLinear(0d);
            }

            return new SpecificLimit() { Min = min, Max = max, Id = subZone.SubZoneId };
        }

        /// <summary>
        /// Sources have no per-entity entries: the list is empty, and the default's top is the
        /// linear equivalent of 15 dB rather than the 0 dB used for zones.
        /// </summary>
        [HttpGet("source/all/gain")]
        public async Task<IActionResult> GetAllSourcesGainLimit()
        {
            return OkResult(new AllLimits()
            {
                DefaultLimit = new Limit()
                {
                    Min = 0,
                    Max = Mathematics.ConversionHelper.DbToLinear(15d)
                },
                Limits = new()
            });
        }

        /// <summary>
        /// Same fixed shape as the sources endpoint, also with an empty list.
        /// </summary>
        [HttpGet("speaker/all/gain")]
        public async Task<IActionResult> GetAllSpeakersGainLimit()
        {
            return OkResult(new AllLimits()
            {
                DefaultLimit = new Limit()
                {
                    Min = 0,
                    Max = Mathematics.ConversionHelper.DbToLinear(15d)
                },
                Limits = new()
            });
        }

        [HttpGet("subzone/all/gain")]
        public async Task<IActionResult> GetAllSubZonesGainLimit()
        {
            // Subzones are reached only through zones. Every IZone entity's SubZones are flattened
            // in the order the entities enumerate, and each is mapped through getSubZoneGainLimit,
            // so subzones with limits disabled still appear, carrying the default range.
            return OkResult(new AllLimits()
            {
                DefaultLimit = new Limit()
                {
                    Min = 0,
                    Max = Mathematics.ConversionHelper.DbToLinear(0d)
                },
                Limits = IoC.Get<IAudioPluginHost>().AudioSystem.Entities
                    .OfType<IZone>()
                    .SelectMany(x => x.SubZones)
                    .Select(getSubZoneGainLimit)
                    .ToList()
            });
        }

        /// <summary>
        /// Lists every IZone entity, including those with limits disabled, each mapped through
        /// getZoneGainLimit.
        /// </summary>
        [HttpGet("zone/all/gain")]
        public async Task<IActionResult> GetAllZonesGainLimit()
        {
            return OkResult(new AllLimits()
            {
                DefaultLimit = new Limit()
                {
                    Min = 0,
                    Max = Mathematics.ConversionHelper.DbToLinear(0d)
                },
                Limits = IoC.Get<IAudioPluginHost>().AudioSystem.Entities
                    .OfType<IZone>()
                    .Select(getZoneGainLimit)
                    .ToList()
            });
        }

        [HttpGet("source/gain")]
        public async Task<IActionResult> GetSourceGainLimit()
        {
            return OkResult(new Limit()
            {
                Min = 0,
                Max = Mathematics.ConversionHelper.DbToLinear(15d)
            });
        }

        /// <summary>
        /// The id is not used; every source gets the same fixed range as GET source/gain.
        /// </summary>
        [HttpGet("source/{id}/gain")]
        public async Task<IActionResult> GetSourceGainLimit(uint id)
        {
            return OkResult(new Limit()
            {
                Min = 0,
                Max = Mathematics.ConversionHelper.DbToLinear(15d)
            });
        }

        [HttpGet("speaker/gain")]
        public async Task<IActionResult> GetSpeakerGainLimit()
        {
            return OkResult(new Limit()
            {
                Min = 0,
                Max = Mathematics.ConversionHelper.DbToLinear(15d)
            });
        }

        /// <summary>
        /// The id is not used; every speaker gets the same fixed range as GET speaker/gain.
        /// </summary>
        [HttpGet("speaker/{id}/gain")]
        public async Task<IActionResult> GetSpeakerGainLimit(uint id)
        {
            return OkResult(new Limit()
            {
                Min = 0,
                Max = Mathematics.ConversionHelper.DbToLinear(15d)
            });
        }

        [HttpGet("subzone/gain")]
        public async Task<IActionResult> GetSubZoneGainLimit()
        {
            return OkResult(new Limit()
            {
                Min = 0,
                Max = Mathematics.ConversionHelper.DbToLinear(0d)
            });
        }

        [HttpGet("subzone/{id}/gain")]
        public async Task<IActionResult> GetSubZoneGainLimit(uint id)
        {
            // Searches subzones across all zones; if several share the id, the first in zone order
            // wins.
            var subZone = IoC.Get<IAudioPluginHost>().AudioSystem.Entities
                .OfType<IZone>()
                .SelectMany(x => x.SubZones)
                .FirstOrDefault(x => x.SubZoneId == id);
            // An unknown id still returns OK, built as a plain Limit with only Min and Max set to
            // the subzone default.
            if (subZone != null)
                return OkResult(getSubZoneGainLimit(subZone));
            else
                return OkResult(new Limit()
                {
                    Min = 0,
                    Max = Mathematics.ConversionHelper.DbToLinear(0d)
                });
        }

        [HttpGet("zone/gain")]
        public async Task<IActionResult> GetZoneGainLimit()
        {
            return OkResult(new Limit()
            {
                Min = 0,
                Max = Mathematics.ConversionHelper.DbToLinear(0d)
            });
        }

        [HttpGet("zone/{id}/gain")]
        public async Task<IActionResult> GetZoneGainLimit(uint id)
        {
            // Only the first zone whose ZoneId matches is used.
            var zone = IoC.Get<IAudioPluginHost>().AudioSystem.Entities
                .OfType<IZone>()
                .FirstOrDefault(x => x.ZoneId == id);
            // An unknown id gets the zone default range with an OK status instead of a not-found
            // response.
            if (zone != null)
                return OkResult(getZoneGainLimit(zone));
            else
                return OkResult(new Limit()
                {
                    Min = 0,
                    Max = Mathematics.ConversionHelper.DbToLinear(0d)
                });
        }
    }
}
