using DalroVio.Entities.Attributes;

namespace DalroVio.Entities.Enums;

public static class SourceChannelsTypeEnumUtils
{
    /// <summary>
    /// Return the mapped <see cref="ChannelTypeConstraints"/> corresponding to the source <see cref="SourceChannelsTypeEnum"/>.
    /// </summary>
    /// <param name="source">the source channel</param>
    /// <returns>the corresponding <see cref="ChannelTypeConstraints"/></returns>
    public static ChannelTypeConstraints GetChannelTypeConstraints(this SourceChannelsTypeEnum source)
    {
        // Reflection over the enum field reads its attributes; a value that is not a named member,
        // such as a cast integer, has no field and yields null here.
        var channelConstraintsAttrs = source.GetType().GetField(source.ToString())?
            .GetCustomAttributes(typeof(ChannelTypeConstraints), false) as ChannelTypeConstraints[];

        // Exactly one attribute is required; none, several, or an unnamed value all fail the same
        // way.
        if (channelConstraintsAttrs?.Length != 1)
        {
            throw new System.Reflection.CustomAttributeFormatException(
                $"{nameof(SourceChannelsTypeEnum)} values MUST have `ChannelTypeConstraints` attribute");
        }


        return channelConstraintsAttrs[0];
    }
}
