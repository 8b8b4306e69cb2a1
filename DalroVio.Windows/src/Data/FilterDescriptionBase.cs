using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Windows.Data
{
    /// <summary>
    /// Freezable base of the filter descriptions, so they can be declared in XAML; derived classes
    /// call <see cref="NotifyFilterFunctionChanged"/> whenever a setting of theirs changes.
    /// </summary>
    public abstract class FilterDescriptionBase : Freezable, IFilterDescription
    {
        public event EventHandler FilterFunctionChanged;

        public abstract Func<object, bool> GetFilterFunction(CollectionViewSource source);

        /// <summary>
        /// No triggers unless a derived class watches something.
        /// </summary>
        public virtual IEnumerable<IFilterTrigger> CreateTriggers(CollectionViewSource source)
        {
            return Enumerable.Empty<IFilterTrigger>();
        }

        protected void NotifyFilterFunctionChanged()
        {
            FilterFunctionChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
