/*
 * Abstract Freezable base for definitions whose CreateTrigger builds an ISortTrigger for a given
 * description and CollectionViewSource.
 */
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Windows.Data
{
    public abstract class SortTriggerDefinitionBase : Freezable, ISortTriggerDefinition
    {
        public abstract ISortTrigger CreateTrigger(ISortDescription description, CollectionViewSource source);

        protected SortTriggerDefinitionBase()
        {
        }
    }
}
