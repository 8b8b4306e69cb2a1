/*
 * Keeps thread cultures, or an element's localization culture, in step with an ICultureHost. Each
 * public method registers a weak CultureChanged subscription through WeakEventHandler, passing the
 * add and remove helpers below and a forwarding method, and returns the token that represents the
 * subscription.
 */
using DalroVio.ComponentModel;
using DalroVio.Globalization.Interfaces;
using DalroVio.Windows.AttachedBehaviours;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Threading;
using Localization = DalroVio.Windows.AttachedBehaviours.Localization;

namespace DalroVio.MVVM.Windows.Extensions
{
	public static class ICultureHostExtensions
	{
		/// <summary>
		/// Applies a new culture both to formatting (CurrentCulture) and to resource lookup
		/// (CurrentUICulture) on the dispatcher's thread.
		/// </summary>
		private static void cultureForward(Dispatcher d, object o,	ValueChangedEventArgs<CultureInfo> args)
		{
			d.Thread.CurrentCulture		= args.NewValue;
			d.Thread.CurrentUICulture	= args.NewValue;
		}
		private static void cultureForward(UIElement e, object o, ValueChangedEventArgs<CultureInfo> args)
		{
			Localization.SetCulture(e, args.NewValue);
		}

		private static void cultureStartListening(ICultureHost c, EventHandler<ValueChangedEventArgs<CultureInfo>> h)
		{
			c.CultureChanged += h;
		}

		private static void cultureStopListening(ICultureHost c, EventHandler<ValueChangedEventArgs<CultureInfo>> h)
		{
			c.CultureChanged -= h;
		}

		public static WeakEventHandlerToken SyncWithCultureHost(this Dispatcher dispatcher, ICultureHost cultureHost)
		{
			// The dispatcher thread gets the host's current culture at once, so it is correct
			// before any change event arrives; the UIElement overload does no such initial copy.
			dispatcher.Thread.CurrentCulture	= cultureHost.Culture;
			dispatcher.Thread.CurrentUICulture	= cultureHost.Culture;

			return WeakEventHandler<ValueChangedEventArgs<CultureInfo>>.Register
				(
					cultureHost,
					dispatcher,
					cultureStartListening,
					cultureStopListening,
					cultureForward,
					true
				);
		}

		public static WeakEventHandlerToken SyncWithCultureHost(this UIElement current, ICultureHost cultureHost)
		{
			return WeakEventHandler<ValueChangedEventArgs<CultureInfo>>.Register
				(
					cultureHost,
					current,
					cultureStartListening,
					cultureStopListening,
					cultureForward,
					true
				);
		}
	}
}
