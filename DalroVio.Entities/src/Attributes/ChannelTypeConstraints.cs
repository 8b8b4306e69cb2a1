using System;

namespace DalroVio.Entities.Attributes
{
    /// <summary>
    /// Number of channels a source channels type allows, attached to each value of
    /// SourceChannelsTypeEnum.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class ChannelTypeConstraints : Attribute
    {
        public uint MinChannelQuantity { get; }

        public uint MaxChannelQuantity { get; }

        public ChannelTypeConstraints(uint minChannelQuantity, uint maxChannelQuantity)
        {
            if (minChannelQuantity > maxChannelQuantity)
                throw new ArgumentException("The minimum channel quantity exceeds the maximum");
            MinChannelQuantity = minChannelQuantity;
            MaxChannelQuantity = maxChannelQuantity;
        }
    }
}
