using System;
using System.Globalization;
using System.Reflection;
using Caliburn.Micro;
using DalroVio.MVVM.Interfaces;
using DalroVio.MVVM.Windows.Extensions;

namespace DalroVio.MVVM.Windows
{
	/// <summary>
	/// Localizable view-model that lives inside a parent (menu items, status bar items, options...):
	/// a <see cref="PropertyChangedBase"/> with a parent, a display name and a description. Culture
	/// changes are followed the same way as <see cref="LocalizableScreen"/> does, through one
	/// <see cref="LocalizableHelper"/> per instance.
	/// </summary>
	public abstract class LocalizableChild : PropertyChangedBase, IChild, IHaveDisplayName, IHaveDescription, ILocalizationAware
	{
		#region Fields

		/// <summary>
		///  Provides an implementation of <see cref="ILocalizationAware"/> that can be used to give a limited localization abilities.
		/// </summary>
		private readonly LocalizableHelper m_localizableHelper;

		private object m_parent;
		private string m_displayName;
		private string m_description;

		#endregion Fields

		protected LocalizableChild()
		{
			m_localizableHelper = new LocalizableHelper(this);
		}

		#region Properties

		/// <summary>
		/// Gets or sets the parent. Every write goes through <see cref="SetParent(object)"/>, so
		/// derived classes check the parent type there.
		/// </summary>
		public object Parent
		{
			get => GetParent();
			set => SetParent(value);
		}

		public string DisplayName
		{
			get => m_displayName;
			set
			{
				if (string.Equals(m_displayName, value))
					return;

				m_displayName = value;
				NotifyOfPropertyChange(() => DisplayName);
			}
		}

		public string Description
		{
			get => m_description;
			set
			{
				if (string.Equals(m_description, value))
					return;

				m_description = value;
				NotifyOfPropertyChange(() => Description);
			}
		}

		#endregion Properties

		#region Parent

		protected object GetParent() => m_parent;

		/// <summary>
		/// Stores the parent and notifies. Reference comparison, so setting the same parent again
		/// raises nothing and returns false.
		/// </summary>
		protected virtual bool SetParent(object value)
		{
			if (ReferenceEquals(m_parent, value))
				return false;

			m_parent = value;
			NotifyOfPropertyChange(nameof(Parent));
			return true;
		}

		#endregion Parent

		#region Localization

		/// <summary>
		/// Hook for subclasses, called after the helper on every culture change.
		/// </summary>
		protected virtual void OnCultureChanged(CultureInfo oldCulture, CultureInfo newCulture) { /* Nothing to do */ }

		/// <summary>
		/// The culture of the application's culture host, or the calling thread's culture when
		/// there is no host.
		/// </summary>
		protected CultureInfo GetCurrentCulture() => ILocalizationAwareExtensions.GetCurrentCulture(this);

		DalroVio.MVVM.ICultureHost ILocalizationAware.GetCultureHost() => m_localizableHelper.GetCultureHost();

		public bool IsLocalized(PropertyInfo propertyInfo) => m_localizableHelper.IsLocalized(propertyInfo);

		void ILocalizationAware.NotifyOfCultureChange(CultureInfo oldValue, CultureInfo newValue)
		{
			// The helper runs first and then the hook, in the same order as LocalizableScreen.
			m_localizableHelper.NotifyOfCultureChange(oldValue, newValue);

			OnCultureChanged(oldValue, newValue);
		}

		public void RefreshLocalized(PropertyInfo propertyInfo) => m_localizableHelper.RefreshLocalized(propertyInfo);

		public void SetLocalized<TValue>(PropertyInfo propertyInfo, Func<TValue> getter) => m_localizableHelper.SetLocalized(propertyInfo, getter);

		public void UnsetLocalized<TValue>(PropertyInfo propertyInfo, TValue newValue = default) => m_localizableHelper.UnsetLocalized(propertyInfo, newValue);

		#endregion Localization
	}
}
