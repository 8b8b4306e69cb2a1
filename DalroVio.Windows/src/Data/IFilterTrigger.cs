using System;

namespace DalroVio.Windows.Data
{
    /// <summary>
    /// Watches the items of a view and asks for the filter of its description to run again.
    /// </summary>
    public interface IFilterTrigger
    {
        event EventHandler<RefreshRequiredEventArgs> RefreshRequired;

        IFilterDescription Description { get; }
    }
}
