using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Windows.Data
{
    /// <summary>
    /// Freezable base of the sort descriptions, so they can be declared in XAML; derived classes
    /// call <see cref="NotifyCompareFunctionChanged"/> whenever a setting of theirs changes.
    /// </summary>
    public abstract class SortDescriptionBase : Freezable, ISortDescription
    {
        public event EventHandler CompareFunctionChanged;

        public abstract Func<object, object, int> GetCompareFunction(CollectionViewSource source);

        /// <summary>
        /// No triggers unless a derived class watches something.
        /// </summary>
        public virtual IEnumerable<ISortTrigger> CreateTriggers(CollectionViewSource source)
        {
            return Enumerable.Empty<ISortTrigger>();
        }

        protected void NotifyCompareFunctionChanged()
        {
            CompareFunctionChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
