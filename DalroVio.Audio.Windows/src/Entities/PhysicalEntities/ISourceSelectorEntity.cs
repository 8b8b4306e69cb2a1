namespace DalroVio.Audio.Entities.PhysicalEntities
{
    /// <summary>
    /// A selector whose positions each route one source to a set of zones; the zones it controls
    /// are the ones its positions are patched to.
    /// </summary>
    public interface ISourceSelectorEntity :
        DalroVio.Audio.Windows.PhysicalEntities.ISelectorEntity<DalroVio.Audio.Windows.PhysicalEntities.ISourceSelectorPosition>,
        DalroVio.Audio.Common.Windows.PhysicalEntities.ICanControlZones
    {
    }
}
