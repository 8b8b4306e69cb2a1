using DalroVio.Audio.Projects.Enums;
using DalroVio.WebSDK.CloudProjects.Models;

namespace DalroVio.Audio.Projects.Cloud.Common
{
    /// <summary>
    /// Result of CloudProjectsManager.SaveVersion: the state and, on success, the saved cloud version.
    /// </summary>
    public class SaveProjectVersionResult
    {
        public SaveProjectVersionResultState Result { get; set; } = SaveProjectVersionResultState.Succeeded;

        public ProjectVersion Version { get; set; }
    }
}
