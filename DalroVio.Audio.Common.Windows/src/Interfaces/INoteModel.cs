using DalroVio.Entities;

namespace DalroVio.Audio.Common.Windows.Interfaces
{
    /// <summary>
    /// Model of the notes placed on the workspace.
    /// </summary>
    public interface INoteModel : IEntityModel
    {
    }
}
