/*
 * Describes the device family of group models, with a fixed identifier and the description
 * "Group".
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Groups
{
    public class GroupModelFamily : DeviceFamily
    {
        public GroupModelFamily()
            : base("{14CBC5C1-EE9B-45D7-962A-F550573FDB9C}", null)
        {
            this.Description = "Group";
        }
    }
}
