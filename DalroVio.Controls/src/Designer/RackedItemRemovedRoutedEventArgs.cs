/*
 * Routed event data carrying the item that has just left a rack slot, read through Removed.
 */
using System.Windows;

namespace DalroVio.Controls.Designer
{
	public class RackedItemRemovedRoutedEventArgs : RoutedEventArgs
	{
		private readonly DesignerBoxItem m_Removed;

		public DesignerBoxItem Removed
		{
			get
			{
				return m_Removed;
			}
		}


		public RackedItemRemovedRoutedEventArgs(DesignerBoxItem removed, RoutedEvent routedEvent)
			: base(routedEvent)
		{
			m_Removed = removed;
		}
	}
}
