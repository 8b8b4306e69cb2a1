using System.Windows.Data;

namespace DalroVio.Windows.Data
{
    /// <summary>
    /// Declares a trigger that is created for a sort description on a given view source.
    /// </summary>
    public interface ISortTriggerDefinition
    {
        ISortTrigger CreateTrigger(ISortDescription description, CollectionViewSource source);
    }
}
