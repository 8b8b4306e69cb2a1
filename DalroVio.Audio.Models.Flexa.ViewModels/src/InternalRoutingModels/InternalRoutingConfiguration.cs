/*
 * Exposes the base routing configuration's ways and speakers as their internal-routing types by
 * casting each element.
 */
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.Audio.Windows.RoutingLayout;

namespace DalroVio.Audio.Models.Flexa.ViewModels.InternalRoutingModels
{
    public class InternalRoutingConfiguration : RoutingConfiguration
    {
        public new IEnumerable<InternalWayConfiguration> Ways
        {
            get { return base.Ways.Cast<InternalWayConfiguration>(); }
        }

        /// <summary>
        /// Each read builds a new list, and any element that is not an InternalSpeakerConfiguration
        /// makes Cast throw InvalidCastException.
        /// </summary>
        public new IReadOnlyList<InternalSpeakerConfiguration> Speakers
        {
            get { return base.Speakers.Cast<InternalSpeakerConfiguration>().ToList(); }
        }
    }
}
