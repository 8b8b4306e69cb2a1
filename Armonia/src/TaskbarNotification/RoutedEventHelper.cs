/*
 * Raises routed events and adds or removes routed event handlers on a DependencyObject by casting
 * it to UIElement or ContentElement and calling that type's method; a target of any other type, or
 * null, is left untouched with no error.
 */
namespace Armonia.TaskbarNotification
{
	using System.Windows;

	internal static class RoutedEventHelper
	{
		internal static void RaiseEvent(DependencyObject target, RoutedEventArgs args)
		{
			if (target is UIElement)
			{
				(target as UIElement).RaiseEvent(args);
			}
			else if (target is ContentElement)
			{
				(target as ContentElement).RaiseEvent(args);
			}
		}


		internal static void AddHandler(DependencyObject element, RoutedEvent routedEvent, System.Delegate handler)
		{
			UIElement uiElement = element as UIElement;

			// A UIElement returns early, so the ContentElement branch is only tried for other
			// objects and a target is never handled twice.
			if (uiElement != null)
			{
				uiElement.AddHandler(routedEvent, handler);
				return;
			}

			ContentElement contentElement = element as ContentElement;

			if (contentElement != null)
			{
				contentElement.AddHandler(routedEvent, handler);
			}
		}


		internal static void RemoveHandler(DependencyObject element, RoutedEvent routedEvent, System.Delegate handler)
		{
			UIElement uiElement = element as UIElement;

			if (uiElement != null)
			{
				uiElement.RemoveHandler(routedEvent, handler);
				return;
			}

			ContentElement contentElement = element as ContentElement;

			if (contentElement != null)
			{
				contentElement.RemoveHandler(routedEvent, handler);
			}
		}
	}
}
