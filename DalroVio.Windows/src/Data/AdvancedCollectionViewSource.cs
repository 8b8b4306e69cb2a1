using System.Windows.Data;

namespace DalroVio.Windows.Data
{
    /// <summary>
    /// Collection view source over an items source; a binding whose source it is binds to its view.
    /// Armonia.UI.Views's ribbon lists the default quick items of its context menu through it.
    /// </summary>
    public class AdvancedCollectionViewSource : CollectionViewSource
    {
    }
}
