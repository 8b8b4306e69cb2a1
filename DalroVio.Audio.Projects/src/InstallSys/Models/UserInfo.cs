using DalroVio.WebSDK.CloudProjects.Enums;

// Built here, not in 131 (which owns DalroVio.Audio.Entities): Role is a cloud SharedRole (068), which
// 131 does not reference, and this folder is its only user.
namespace DalroVio.Audio.Entities.InstallSys.Models
{
    /// <summary>
    /// A person who works on the open project, with the role the project is shared to them with.
    /// </summary>
    public class UserInfo
    {
        public string UserName { get; set; }

        public string Name { get; set; }

        public string Surname { get; set; }

        public SharedRole Role { get; set; }
    }
}
