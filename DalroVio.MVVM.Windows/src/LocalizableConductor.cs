/*
 * Adds localization to conductor types by deriving from the abstract base conductor and from each
 * of its four collection variants, with every subclass also implementing ILocalizationAware. Each
 * class owns one LocalizableHelper, built in its constructor from the instance itself, and each
 * interface member forwards to that helper. The only added behavior is ordering on a culture
 * change: the helper is notified first, and then a protected virtual OnCultureChanged hook runs so
 * subclasses can react. The five classes have identical bodies, so a change to one forwarding path
 * has to be repeated in the others to keep their behavior the same.
 */
using System;
using System.Globalization;
using System.Reflection;

using DalroVio.MVVM.Interfaces;

namespace DalroVio.MVVM.Windows;

/// <summary>
/// The outer class is abstract and its constructor is protected, so only subclasses use it; the
/// nested Collection variants are concrete and have public constructors.
/// </summary>
public abstract class LocalizableConductor<T> : BaseConductor<T>, ILocalizationAware
{
    /// <summary>
    ///  Provides an implementation of <see cref="ILocalizationAware"/> that can be used to give a limited localization abilities.
    /// </summary>
    private readonly LocalizableHelper m_localizableHelper;

    protected LocalizableConductor()
    {
        // The helper receives this while the object is still being constructed, so no derived
        // constructor body has run yet when the helper gets the reference.
        m_localizableHelper = new LocalizableHelper(this);
    }

    /// <summary>
    /// Empty by default; overrides run after the helper has processed the change and receive the
    /// same old and new CultureInfo values that NotifyOfCultureChange was given.
    /// </summary>
    protected virtual void OnCultureChanged(CultureInfo oldCulture, CultureInfo newCulture) { /* Nothing to do */ }

    /// <summary>
    /// Implemented explicitly, so it can only be reached through an ILocalizationAware reference,
    /// not through the class's public members.
    /// </summary>
    DalroVio.MVVM.ICultureHost ILocalizationAware.GetCultureHost() => m_localizableHelper.GetCultureHost();

    public bool IsLocalized(PropertyInfo propertyInfo)
    {
        return m_localizableHelper.IsLocalized(propertyInfo);
    }

    /// <summary>
    /// Also explicit, so callers must go through the interface to raise a culture change on this
    /// object.
    /// </summary>
    void ILocalizationAware.NotifyOfCultureChange(CultureInfo oldValue, CultureInfo newValue)
    {
        // The helper runs first so that the hook below runs after the helper's handling; swapping
        // the two calls would let an override act before the helper's update.
        m_localizableHelper.NotifyOfCultureChange(oldValue, newValue);

        OnCultureChanged(oldValue, newValue);
    }

    public void RefreshLocalized(PropertyInfo propertyInfo)
    {
        m_localizableHelper.RefreshLocalized(propertyInfo);
    }

    public void SetLocalized<TValue>(PropertyInfo propertyInfo, Func<TValue> getter)
    {
        // The getter is handed to the helper unchanged; this class neither calls nor keeps it.
        m_localizableHelper.SetLocalized(propertyInfo, getter);
    }

    /// <summary>
    /// If the caller omits newValue it is default(TValue), for example null for a string or 0 for
    /// an int.
    /// </summary>
    public void UnsetLocalized<TValue>(PropertyInfo propertyInfo, TValue newValue = default)
    {
        m_localizableHelper.UnsetLocalized(propertyInfo, newValue);
    }

    /// <summary>
    /// Collection only groups the nested variants and has no members of its own; each nested class
    /// shares the outer T and inherits from the matching BaseConductor&lt;T&gt;.Collection type.
    /// </summary>
    public class Collection
    {
        /// <summary>
        /// Repeats the outer class's forwarding over the all-active collection conductor, and
        /// unlike the outer class it can be instantiated directly.
        /// </summary>
        public class AllActive : BaseConductor<T>.Collection.AllActive, ILocalizationAware
        {
            /// <summary>
            ///  Provides an implementation of <see cref="ILocalizationAware"/> that can be used to give a limited localization abilities.
            /// </summary>
            private readonly LocalizableHelper m_localizableHelper;

            public AllActive()
            {
                // As in the outer constructor, the helper is given the instance before any derived
                // constructor body runs.
                m_localizableHelper = new LocalizableHelper(this);
            }

            protected virtual void OnCultureChanged(CultureInfo oldCulture, CultureInfo newCulture) { /* Nothing to do */ }

            DalroVio.MVVM.ICultureHost ILocalizationAware.GetCultureHost() => m_localizableHelper.GetCultureHost();

            public bool IsLocalized(PropertyInfo propertyInfo)
            {
                return m_localizableHelper.IsLocalized(propertyInfo);
            }

            void ILocalizationAware.NotifyOfCultureChange(CultureInfo oldValue, CultureInfo newValue)
            {
                // The helper is notified before OnCultureChanged, the same order as in every other
                // class here.
                m_localizableHelper.NotifyOfCultureChange(oldValue, newValue);

                OnCultureChanged(oldValue, newValue);
            }

            public void RefreshLocalized(PropertyInfo propertyInfo)
            {
                m_localizableHelper.RefreshLocalized(propertyInfo);
            }

            public void SetLocalized<TValue>(PropertyInfo propertyInfo, Func<TValue> getter)
            {
                m_localizableHelper.SetLocalized(propertyInfo, getter);
            }

            public void UnsetLocalized<TValue>(PropertyInfo propertyInfo, TValue newValue = default)
            {
                m_localizableHelper.UnsetLocalized(propertyInfo, newValue);
            }
        }

        /// <summary>
        /// Same forwarding over the one-active collection conductor; only the base class differs
        /// from AllActive.
        /// </summary>
        public class OneActive : BaseConductor<T>.Collection.OneActive, ILocalizationAware
        {
            /// <summary>
            ///  Provides an implementation of <see cref="ILocalizationAware"/> that can be used to give a limited localization abilities.
            /// </summary>
            private readonly LocalizableHelper m_localizableHelper;

            public OneActive()
            {
                m_localizableHelper = new LocalizableHelper(this);
            }

            protected virtual void OnCultureChanged(CultureInfo oldCulture, CultureInfo newCulture) { /* Nothing to do */ }

            DalroVio.MVVM.ICultureHost ILocalizationAware.GetCultureHost() => m_localizableHelper.GetCultureHost();

            public bool IsLocalized(PropertyInfo propertyInfo)
            {
                return m_localizableHelper.IsLocalized(propertyInfo);
            }

            void ILocalizationAware.NotifyOfCultureChange(CultureInfo oldValue, CultureInfo newValue)
            {
                // The helper is notified first, so an OnCultureChanged override runs after the
                // helper has processed the change.
                m_localizableHelper.NotifyOfCultureChange(oldValue, newValue);

                OnCultureChanged(oldValue, newValue);
            }

            public void RefreshLocalized(PropertyInfo propertyInfo)
            {
                m_localizableHelper.RefreshLocalized(propertyInfo);
            }

            public void SetLocalized<TValue>(PropertyInfo propertyInfo, Func<TValue> getter)
            {
                m_localizableHelper.SetLocalized(propertyInfo, getter);
            }

            public void UnsetLocalized<TValue>(PropertyInfo propertyInfo, TValue newValue = default)
            {
                m_localizableHelper.UnsetLocalized(propertyInfo, newValue);
            }
        }

        /// <summary>
        /// Same forwarding over the sequential collection conductor.
        /// </summary>
        public class Sequential : BaseConductor<T>.Collection.Sequential, ILocalizationAware
        {
            /// <summary>
            ///  Provides an implementation of <see cref="ILocalizationAware"/> that can be used to give a limited localization abilities.
            /// </summary>
            private readonly LocalizableHelper m_localizableHelper;

            public Sequential()
            {
                m_localizableHelper = new LocalizableHelper(this);
            }

            protected virtual void OnCultureChanged(CultureInfo oldCulture, CultureInfo newCulture) { /* Nothing to do */ }

            DalroVio.MVVM.ICultureHost ILocalizationAware.GetCultureHost() => m_localizableHelper.GetCultureHost();

            public bool IsLocalized(PropertyInfo propertyInfo)
            {
                return m_localizableHelper.IsLocalized(propertyInfo);
            }

            void ILocalizationAware.NotifyOfCultureChange(CultureInfo oldValue, CultureInfo newValue)
            {
                // Same ordering: the helper first, then the hook.
                m_localizableHelper.NotifyOfCultureChange(oldValue, newValue);

                OnCultureChanged(oldValue, newValue);
            }

            public void RefreshLocalized(PropertyInfo propertyInfo)
            {
                m_localizableHelper.RefreshLocalized(propertyInfo);
            }

            public void SetLocalized<TValue>(PropertyInfo propertyInfo, Func<TValue> getter)
            {
                m_localizableHelper.SetLocalized(propertyInfo, getter);
            }

            public void UnsetLocalized<TValue>(PropertyInfo propertyInfo, TValue newValue = default)
            {
                m_localizableHelper.UnsetLocalized(propertyInfo, newValue);
            }
        }

        /// <summary>
        /// This has the same delegation as AllActive over the two-way sequential base conductor.
        /// </summary>
        public class TwoWaySequential : BaseConductor<T>.Collection.TwoWaySequential, ILocalizationAware
        {
            /// <summary>
            ///  Provides an implementation of <see cref="ILocalizationAware"/> that can be used to give a limited localization abilities.
            /// </summary>
            private readonly LocalizableHelper m_localizableHelper;

            public TwoWaySequential()
            {
                // Each instance gets its own helper, so localization state is never shared between
                // conductors.
                m_localizableHelper = new LocalizableHelper(this);
            }

            protected virtual void OnCultureChanged(CultureInfo oldCulture, CultureInfo newCulture) { /* Nothing to do */ }

            DalroVio.MVVM.ICultureHost ILocalizationAware.GetCultureHost() => m_localizableHelper.GetCultureHost();

            public bool IsLocalized(PropertyInfo propertyInfo)
            {
                return m_localizableHelper.IsLocalized(propertyInfo);
            }

            void ILocalizationAware.NotifyOfCultureChange(CultureInfo oldValue, CultureInfo newValue)
            {
                // Helper first, then the virtual hook, matching the other four classes.
                m_localizableHelper.NotifyOfCultureChange(oldValue, newValue);

                OnCultureChanged(oldValue, newValue);
            }

            public void RefreshLocalized(PropertyInfo propertyInfo)
            {
                m_localizableHelper.RefreshLocalized(propertyInfo);
            }

            public void SetLocalized<TValue>(PropertyInfo propertyInfo, Func<TValue> getter)
            {
                m_localizableHelper.SetLocalized(propertyInfo, getter);
            }

            /// <summary>
            /// An omitted newValue falls back to default(TValue) before it reaches the helper.
            /// </summary>
            public void UnsetLocalized<TValue>(PropertyInfo propertyInfo, TValue newValue = default)
            {
                m_localizableHelper.UnsetLocalized(propertyInfo, newValue);
            }
        }
    }
}
