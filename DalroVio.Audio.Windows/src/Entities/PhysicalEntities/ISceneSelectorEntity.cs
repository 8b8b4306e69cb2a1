namespace DalroVio.Audio.Entities.PhysicalEntities
{
    /// <summary>
    /// A selector whose positions each recall one scene.
    /// </summary>
    public interface ISceneSelectorEntity : DalroVio.Audio.Windows.PhysicalEntities.ISelectorEntity<ISceneSelectorPosition>
    {
    }
}
