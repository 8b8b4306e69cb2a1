using System.ComponentModel;

namespace DalroVio.Controls.Interfaces
{
    /// <summary>
    /// A selection holder that assigns the selected items to one item (a zone, a group...) chosen beforehand.
    /// </summary>
    public interface IProvideAssignItem : INotifyPropertyChanged
    {
        /// <summary>
        /// The item the selection is assigned to.
        /// </summary>
        object SelectionItem { get; }

        AssignMode SelectionMode { get; }
    }
}
