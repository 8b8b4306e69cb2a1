using System;
using System.Globalization;
using System.Reflection;

using DalroVio.MVVM.Interfaces;

namespace DalroVio.MVVM.Windows
{
    public class LocalizableScreen : BaseScreen, ILocalizationAware, IHaveDescription
    {
        /// <summary>
        ///  Provides an implementation of <see cref="ILocalizationAware"/> that can be used to give a limited localization abilities.
        /// </summary>
        private readonly LocalizableHelper m_localizableHelper;

        private string m_description;

        /// <summary>
        /// Gets or sets a description of the Screen.
        /// </summary>
        public string Description { get => m_description; set => SetDescription(value); }

        public LocalizableScreen()
        {
            // This starts empty rather than null, so Description returns null only after null is
            // assigned.
            m_description = string.Empty;

            m_localizableHelper = new LocalizableHelper(this);
        }

        protected virtual void OnCultureChanged(CultureInfo oldCulture, CultureInfo newCulture) { /* Nothing to do */ }

        /// <summary>
        /// Sets the Description of the Screen and notify a property change.
        /// </summary>
        /// <param name="value">The new value</param>
        /// <returns>True if the property changed</returns>
        public bool SetDescription(string value)
        {
            // string.Equals compares ordinally and case-sensitively and treats two nulls as equal.
            // An unchanged value raises no notification and returns false.
            if (!string.Equals(m_description, value))
            {
                // The value is stored before notifying, so handlers that read Description get the
                // new value.
                m_description = value;
                NotifyOfPropertyChange(() => Description);
                return true;
            }

            return false;
        }

        DalroVio.MVVM.ICultureHost ILocalizationAware.GetCultureHost() => m_localizableHelper.GetCultureHost();

        public bool IsLocalized(PropertyInfo propertyInfo) => m_localizableHelper.IsLocalized(propertyInfo);

        void ILocalizationAware.NotifyOfCultureChange(CultureInfo oldValue, CultureInfo newValue)
        {
            // The helper runs first and then the hook, in the same order as LocalizableConductor.
            m_localizableHelper.NotifyOfCultureChange(oldValue, newValue);

            OnCultureChanged(oldValue, newValue);
        }

        public void RefreshLocalized(PropertyInfo propertyInfo) => m_localizableHelper.RefreshLocalized(propertyInfo);

        public void SetLocalized<TValue>(PropertyInfo propertyInfo, Func<TValue> getter) => m_localizableHelper.SetLocalized(propertyInfo, getter);

        public void UnsetLocalized<TValue>(PropertyInfo propertyInfo, TValue newValue = default) => m_localizableHelper.UnsetLocalized(propertyInfo, newValue);
    }
}
