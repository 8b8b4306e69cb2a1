/*
 * Carries a source's title, gain with mismatch and step flags, and optional mute, tied to an
 * optional Id.
 */
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities.Components.Generic;
using DalroVio.Mathematics;

namespace DalroVio.Audio.Extensions.InstallationViews.Server.Models
{
    public class SourceControlValues
    {
        public uint? Id { get; set; }
        public string Title { get; set; }
        public OverflowValue<double> Gain { get; set; }
        public bool? Mute { get; set; }
    }
}
