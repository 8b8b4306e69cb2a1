/*
 * A ListBox that wraps each item in a RoomsNavigatorListBoxItem, a ListBoxItem subclass with no
 * added members.
 */
using System.Windows.Controls;

namespace Armonia.Workspace.Controls
{
	public class RoomsNavigatorListBox : ListBox
	{
		protected override System.Windows.DependencyObject GetContainerForItemOverride()
		{
			return new RoomsNavigatorListBoxItem();
		}
	}

	public class RoomsNavigatorListBoxItem : ListBoxItem
	{ }
}
