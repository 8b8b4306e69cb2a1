/*
 * Pairs a fallback Limit with a list of Limits, each tied to an Id.
 */
using System.Collections.Generic;

namespace DalroVio.Audio.Extensions.InstallationViews.Server.Models
{
    public class AllLimits
    {
        public Limit DefaultLimit { get; set; }
        public List<SpecificLimit> Limits { get; set; }
    }
}
