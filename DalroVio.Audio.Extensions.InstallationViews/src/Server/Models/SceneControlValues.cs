/*
 * Carries the active scene number and an optional modified flag, optionally keyed by Id.
 */
namespace DalroVio.Audio.Extensions.InstallationViews.Server.Models
{
    public class SceneControlValues
    {
        public uint? Id { get; set; }
        public uint ActiveScene { get; set; }
        public bool? IsModified { get; set; }
    }
}
