using System.Collections.Generic;
using System.Threading.Tasks;

using DalroVio.Audio.Entities.InstallSys.Models;

// Built here, not in 131: its UserInfo carries a cloud SharedRole (068), and this folder is its only user.
namespace DalroVio.Audio.Entities.InstallSys.Interfaces
{
    /// <summary>
    /// Gives the collaborators of the open project.
    /// </summary>
    public interface IProvideProjectCollaborators
    {
        Task<List<UserInfo>> GetCollaborators();
    }
}
