using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using Caliburn.Micro;
using DalroVio.ComponentModel;
using DalroVio.Globalization;
using DalroVio.Globalization.Interfaces;
using LocalizationManager = DalroVio.Windows.Globalization.LocalizationManager;

namespace DalroVio.Windows.Extensions
{
    /// <summary>
    /// Localized dependency properties: the property takes the localized resource of its key now
    /// and again on every culture change of the application's <see cref="ICultureHost"/>.
    /// Localizing a property again replaces its earlier key.
    /// </summary>
    public static class DependencyObjectLocalizationExtensions
    {
        /// <summary>
        /// Localized properties of each object and the write of their resource in a culture; the
        /// table does not keep the objects alive.
        /// </summary>
        private static readonly ConditionalWeakTable<DependencyObject, Dictionary<DependencyProperty, Action<CultureInfo>>> s_localized = new();

        private static ICultureHost s_cultureHost;

        public static TObject SetLocalized<TObject>(this TObject obj, DependencyProperty property, TextKey textKey)
            where TObject : DependencyObject
        {
            return obj.SetLocalized(property, textKey.LocalizationSource, textKey.Key);
        }

        public static TObject SetLocalized<TObject>(this TObject obj, DependencyProperty property, string assemblyName, string tableName, string key)
            where TObject : DependencyObject
        {
            return obj.SetLocalized(property, new LocalizationSource(assemblyName, tableName), key);
        }

        public static TObject SetLocalized<TObject>(this TObject obj, DependencyProperty property, LocalizationSource source, string key)
            where TObject : DependencyObject
        {
            localize<string>(obj, property, source, key);
            return obj;
        }

        public static DependencyObject SetLocalized<T>(this DependencyObject obj, DependencyProperty property, string assemblyName, string tableName, string key)
        {
            localize<T>(obj, property, new LocalizationSource(assemblyName, tableName), key);
            return obj;
        }

        public static DependencyObject SetLocalized<T>(this DependencyObject obj, DependencyProperty property, LocalizationSource source, string key)
        {
            localize<T>(obj, property, source, key);
            return obj;
        }

        private static void localize<T>(DependencyObject obj, DependencyProperty property, LocalizationSource source, string key)
        {
            Action<CultureInfo> update = culture => obj.SetValue(property, LocalizationManager.GetResource<T>(source, key, culture));

            lock (s_localized)
                s_localized.GetOrCreateValue(obj)[property] = update;

            followCultureHost();
            update(LocalizationManager.GetCurrentCulture());
        }

        private static void followCultureHost()
        {
            lock (s_localized)
            {
                if (s_cultureHost != null)
                    return;

                s_cultureHost = IoC.Get<ICultureHost>();
                s_cultureHost.CultureChanged += onCultureChanged;
            }
        }

        /// <summary>
        /// Writes every localized property again in the new culture, on the thread of its object.
        /// </summary>
        private static void onCultureChanged(object sender, ValueChangedEventArgs<CultureInfo> e)
        {
            var updates = new List<KeyValuePair<DependencyObject, Action<CultureInfo>>>();
            lock (s_localized)
            {
                foreach (var entry in s_localized)
                    foreach (var update in entry.Value.Values)
                        updates.Add(new KeyValuePair<DependencyObject, Action<CultureInfo>>(entry.Key, update));
            }

            foreach (var (obj, update) in updates)
            {
                if (obj.CheckAccess())
                    update(e.NewValue);
                else
                    obj.Dispatcher.BeginInvoke(update, e.NewValue);
            }
        }
    }
}
