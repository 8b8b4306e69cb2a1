/*
 * Makes a dispatcher's thread, a thread, a localization-aware object or a UI element follow an
 * ICultureHost's culture. Each public method calls WeakEventHandler.Register with the host, the
 * target, a subscribe and an unsubscribe delegate, and the cultureForward overload whose first
 * parameter matches the target's type. The dispatcher and thread versions copy the host's current
 * culture first, because the event reports only later changes. The returned token stands for that
 * registration.
 */
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using DalroVio.ComponentModel;
using DalroVio.MVVM.Interfaces;
using DalroVio.Windows.AttachedBehaviours;
using Localization = DalroVio.Windows.AttachedBehaviours.Localization;

namespace DalroVio.MVVM
{
    public static class ICultureHostExtensions
    {
        /// <summary>
        /// Forwards to the dispatcher's own thread, so the change lands on the thread that runs
        /// that dispatcher's work.
        /// </summary>
        private static void cultureForward(Dispatcher d, object o, ValueChangedEventArgs<CultureInfo> args)
        {
            cultureForward(d.Thread, o, args);
        }

        private static void cultureForward(Thread t, object o, ValueChangedEventArgs<CultureInfo> args)
        {
            // Both the formatting culture and the UI resource culture take the new value; the old
            // value is unused here.
            t.CurrentCulture = args.NewValue;
            t.CurrentUICulture = args.NewValue;
        }

        /// <summary>
        /// Unlike the other forwarders, this one passes the old culture as well as the new one.
        /// </summary>
        private static void cultureForward(ILocalizationAware l, object o, ValueChangedEventArgs<CultureInfo> args)
        {
            l.NotifyOfCultureChange(args.OldValue, args.NewValue);
        }

        private static void cultureForward(UIElement e, object o, ValueChangedEventArgs<CultureInfo> args)
        {
            Localization.SetCulture(e, args.NewValue);
        }

        /// <summary>
        /// Register gets this and cultureStopListening so it can attach and detach its handler on
        /// the host itself.
        /// </summary>
        private static void cultureStartListening(ICultureHost c, System.EventHandler<ValueChangedEventArgs<CultureInfo>> h)
        {
            c.CultureChanged += h;
        }

        private static void cultureStopListening(ICultureHost c, System.EventHandler<ValueChangedEventArgs<CultureInfo>> h)
        {
            c.CultureChanged -= h;
        }

        public static WeakEventHandlerToken SyncWithCultureHost(this Dispatcher dispatcher, ICultureHost cultureHost)
        {
            // Without this initial copy the thread keeps its previous culture until the host's
            // culture next changes.
            dispatcher.Thread.CurrentCulture = cultureHost.Culture;
            dispatcher.Thread.CurrentUICulture = cultureHost.Culture;
            // The host is held by the weak handler, not the dispatcher, so the subscription does
            // not keep the dispatcher alive; the last argument lets the registration be purged once the dispatcher is gone.
            return WeakEventHandler<ValueChangedEventArgs<CultureInfo>>.Register(cultureHost, dispatcher, cultureStartListening, cultureStopListening, cultureForward, true);
        }

        public static WeakEventHandlerToken SyncWithCultureHost(this Thread thread, ICultureHost cultureHost)
        {
            thread.CurrentCulture = cultureHost.Culture;
            thread.CurrentUICulture = cultureHost.Culture;
            return WeakEventHandler<ValueChangedEventArgs<CultureInfo>>.Register(cultureHost, thread, cultureStartListening, cultureStopListening, cultureForward, true);
        }

        public static WeakEventHandlerToken SyncWithCultureHost(this ILocalizationAware current, ICultureHost cultureHost)
        {
            // There is no initial copy here, so the object hears of the culture only on the next
            // change.
            return WeakEventHandler<ValueChangedEventArgs<CultureInfo>>.Register(cultureHost, current, cultureStartListening, cultureStopListening, cultureForward, true);
        }

        public static WeakEventHandlerToken SyncWithCultureHost(this UIElement current, ICultureHost cultureHost)
        {
            // As with ILocalizationAware, the element's attached culture is set only when the
            // host's culture next changes.
            return WeakEventHandler<ValueChangedEventArgs<CultureInfo>>.Register(cultureHost, current, cultureStartListening, cultureStopListening, cultureForward, true);
        }
    }
}
