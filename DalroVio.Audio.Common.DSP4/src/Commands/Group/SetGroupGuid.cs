using System;

namespace DalroVio.Audio.Common.DSP4.Commands.Group
{
    /// <summary>
    /// Writes the unique identifier of a group. The value comes first and the group's slot last, as the group requests take them.
    /// </summary>
    public class SetGroupGuid : BaseCommand
    {
        public Guid Guid { get; private set; }
        public uint GroupId { get; private set; }

        public SetGroupGuid(Guid guid, uint groupId)
        {
            Guid = guid;
            GroupId = groupId;
        }
    }
}
