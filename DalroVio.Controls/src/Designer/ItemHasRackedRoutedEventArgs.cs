/*
 * Routed event data naming the item that was just racked and the rack slot control that took it.
 */
using System.Windows;

namespace DalroVio.Controls.Designer
{
	public class ItemHasRackedRoutedEventArgs : RoutedEventArgs
	{
		public DesignerBoxItem Racked { get; private set; }

		public RackItemControl Owner { get; private set; }

		public ItemHasRackedRoutedEventArgs(RackItemControl owner, DesignerBoxItem racked, RoutedEvent routedEvent)
			: base(routedEvent)
		{
			Racked = racked;
			Owner = owner;
		}
	}
}
