using DalroVio.Audio.Windows.Scenes;

namespace DalroVio.Audio.Entities.PhysicalEntities
{
    /// <summary>
    /// A scene selector position; it is patched while it holds a scene.
    /// </summary>
    public interface ISceneSelectorPosition : DalroVio.Audio.Windows.PhysicalEntities.ISelectorPosition
    {
        Scene AssociatedScene { get; set; }
    }
}
