using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Caliburn.Micro;
using DalroVio.MVVM.Interfaces;
using DalroVio.MVVM.Windows.Extensions;

namespace DalroVio.MVVM.Windows;

/// <summary>
/// Keeps the localized properties of one <see cref="ILocalizationAware"/> owner: each property is
/// written from its getter when it is localized and again on every culture change of the
/// application's <see cref="ICultureHost"/>, which the owner follows from its first localized
/// property on.
/// </summary>
public sealed class LocalizableHelper
{
    private readonly ILocalizationAware m_owner;

    /// <summary>
    /// Localized properties and the write of their current getter value.
    /// </summary>
    private readonly Dictionary<PropertyInfo, System.Action> m_localized = new();

    private ICultureHost m_cultureHost;

    /// <summary>
    /// Held so that the owner's subscription to the culture host lasts as long as the owner.
    /// </summary>
    private WeakEventHandlerToken m_cultureHostToken;

    public LocalizableHelper(ILocalizationAware owner)
    {
        m_owner = owner ?? throw new ArgumentNullException(nameof(owner));
    }

    /// <summary>
    /// The application's culture host, taken from IoC on first use.
    /// </summary>
    public ICultureHost GetCultureHost()
    {
        return m_cultureHost ??= IoC.Get<ICultureHost>();
    }

    public bool IsLocalized(PropertyInfo propertyInfo)
    {
        lock (m_localized)
            return m_localized.ContainsKey(propertyInfo);
    }

    /// <summary>
    /// Writes every localized property again for the new culture.
    /// </summary>
    public void NotifyOfCultureChange(CultureInfo oldValue, CultureInfo newValue)
    {
        System.Action[] updates;
        lock (m_localized)
            updates = new List<System.Action>(m_localized.Values).ToArray();

        foreach (var update in updates)
            update();
    }

    public void RefreshLocalized(PropertyInfo propertyInfo)
    {
        System.Action update;
        lock (m_localized)
            m_localized.TryGetValue(propertyInfo, out update);

        update?.Invoke();
    }

    /// <summary>
    /// Localizes the property: it takes the getter's value now and on each culture change.
    /// </summary>
    public void SetLocalized<TValue>(PropertyInfo propertyInfo, Func<TValue> getter)
    {
        var updater = m_owner.CreateUpdater<TValue>(propertyInfo);
        System.Action update = () => updater(getter());

        lock (m_localized)
            m_localized[propertyInfo] = update;

        followCultureHost();
        update();
    }

    /// <summary>
    /// Stops localizing the property and gives it the new value.
    /// </summary>
    public void UnsetLocalized<TValue>(PropertyInfo propertyInfo, TValue newValue = default)
    {
        lock (m_localized)
            m_localized.Remove(propertyInfo);

        m_owner.CreateUpdater<TValue>(propertyInfo)(newValue);
    }

    private void followCultureHost()
    {
        if (m_cultureHostToken != null)
            return;

        m_cultureHostToken = DalroVio.MVVM.Extensions.ICultureHostExtensions.SyncWithCultureHost(m_owner, GetCultureHost());
    }
}
