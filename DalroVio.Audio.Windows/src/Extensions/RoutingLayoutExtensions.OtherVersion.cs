/*
 * Copies settings from one routing configuration tree into another, level by level. The routing
 * overload copies label and layout, then clears the destination's speakers and rebuilds them from
 * the source. It hands each new and source speaker pair to the speaker overload, which does the
 * same for ways through the way overload. Each overload writes into destination and returns it, so
 * calls can be chained.
 */
using DalroVio.Audio.Windows.RoutingLayout;
using DalroVio.Entities.Exceptions;
using DalroVio.Entities.Windows.Enums;
using System;
using System.Linq;

namespace DalroVio.Audio.Windows.Extensions
{
    public static class RoutingLayoutExtensions
    {
        public static RoutingConfiguration GetSettingsFrom(this RoutingConfiguration destination, RoutingConfiguration source, bool copyDeviceIdIfSomething = true)
        {
            destination.Label = source.Label;
            destination.Layout = source.Layout;

            destination.Speakers.Clear();

            foreach (var sourceSpeaker in source.Speakers)
            {
                // The new speaker is constructed with the source's UniqueId;
                // copyDeviceIdIfSomething only decides whether the speaker overload assigns
                // UniqueId again.
                var tmpSpeaker = new SpeakerConfiguration(sourceSpeaker.UniqueId);

                destination.Speakers.Add(tmpSpeaker);

                GetSettingsFrom(tmpSpeaker, sourceSpeaker, copyDeviceIdIfSomething);
            }

            return destination;
        }

        public static SpeakerConfiguration GetSettingsFrom(this SpeakerConfiguration destination, SpeakerConfiguration source, bool copyDeviceIdIfSomething = true)
        {
            if (copyDeviceIdIfSomething)
            {
                destination.UniqueId = source.UniqueId;
            }
            destination.DeviceType = source.DeviceType;

            // A null source equalizer leaves the destination's existing one in place rather than
            // clearing it.
            if (source.Equalizer != null)
            {
                destination.Equalizer = source.Equalizer.Clone();
            }

            destination.Ways.Clear();

            foreach (var sourceWay in source.Ways)
            {
                var tmpWay = new WayConfiguration(sourceWay.Index);
                destination.Ways.Add(tmpWay);

                // Called without the name flag, so way names are always copied on this path.
                GetSettingsFrom(tmpWay, sourceWay);
            }

            return destination;

        }

        public static WayConfiguration GetSettingsFrom(this WayConfiguration destination, WayConfiguration source, bool copyNameIfSomething = true)
        {
            if (copyNameIfSomething)
            {
                destination.Name = source.Name;
            }

            destination.IsBridged = source.IsBridged;
            // IsBridgeSlave is set before CustomIndex, so the parent reset its setter triggers
            // cannot overwrite the copied CustomIndex.
            destination.IsBridgeSlave = source.IsBridgeSlave;
            destination.CustomIndex = source.CustomIndex;
            destination.State = source.State;

            // RatedPower has a private setter, so its values are copied into the destination's own
            // instance.
            destination.RatedPower.Connector = source.RatedPower.Connector;
            destination.RatedPower.HS = source.RatedPower.HS;
            destination.RatedPower.D4_16 = source.RatedPower.D4_16;
            destination.RatedPower.D8_16 = source.RatedPower.D8_16;

            return destination;
        }
    }
}
