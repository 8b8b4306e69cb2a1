using System;

namespace DalroVio.Windows.Data
{
    /// <summary>
    /// Watches the items of a view and asks for the sort of its description to run again.
    /// </summary>
    public interface ISortTrigger
    {
        event EventHandler<RefreshRequiredEventArgs> RefreshRequired;

        ISortDescription Description { get; }
    }
}
