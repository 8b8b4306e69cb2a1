/*
 * Records one mismatch between a local value and a remote value. It holds a description and
 * optionally the component involved, and none of these can be changed after construction.
 */
using System;
using DalroVio.Entities.Components;

namespace DalroVio.Entities
{
    public class DesynchronizationEntry
    {
        public String Description { get; private set; }

        public Object LocalValue { get; private set; }

        public Object RemoteValue { get; private set; }

        public IRemoteableComponent Component { get; private set; }

        public DesynchronizationEntry(string description, object localValue, object remoteValue)
        {
            // Null or empty descriptions are rejected, but a description made only of whitespace
            // is accepted.
            if (string.IsNullOrEmpty(description))
            {
                throw new ArgumentException(@"A valid description string should be provided", nameof(description));
            }

            Description = description;
            LocalValue = localValue;
            RemoteValue = remoteValue;
        }

        public DesynchronizationEntry(string description, object localValue, object remoteValue, IRemoteableComponent component) : this(description, localValue, remoteValue)
        {
            // The other constructor leaves Component null.
            Component = component;
        }

        public override string ToString()
        {
            // For example, "Gain [3 != 5]"; a null value is rendered as nothing, as in "Gain [ !=
            // 5]".
            return $"{Description} [{LocalValue} != {RemoteValue}]";
        }
    }
}
