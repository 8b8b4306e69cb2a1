/*
 * An object with an identifier, whose mute flag is an editable boolean component.
 */
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface ISupportMute : IProvideId
    {
        IEditableComponent<bool> SupportMute { get; }
    }
}
