/*
 * Gives ILocalizationAware objects a strongly typed way to bind properties to localized resources.
 * Property lambdas are turned into PropertyInfo with GetMemberInfo and passed to the object's own
 * SetLocalized, IsLocalized, RefreshLocalized and UnsetLocalized members. Overloads without a
 * service fetch ILocalizationService from the IoC container at call time, and the string overloads
 * wrap the lookup in string.Format. CreateUpdater builds a property setter delegate through
 * reflection over GenericCreateUpdater.
 */
using Caliburn.Micro;
using DalroVio.Globalization;
using DalroVio.MVVM.Interfaces;
using System;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;

namespace DalroVio.MVVM.Windows.Extensions
{
	public static class ILocalizationAwareExtensions
	{
		/// <summary>
		/// Looked up by name once; if GenericCreateUpdater were renamed or made non-public, this
		/// field stays null and CreateUpdater throws.
		/// </summary>
		private static readonly MethodInfo m_CreateUpdaterMethodInfo = typeof(ILocalizationAwareExtensions).GetMethod("GenericCreateUpdater");

		public static Action<TValue> CreateUpdater<TValue>(this ILocalizationAware obj, PropertyInfo propertyInfo)
		{
			var objType		= obj.GetType();
			// The generic method is closed over the runtime type of obj rather than
			// ILocalizationAware, so the setter delegate can bind to the concrete class; errors
			// thrown inside arrive wrapped in TargetInvocationException.
			var delegateObj	= m_CreateUpdaterMethodInfo?.MakeGenericMethod(objType, typeof(TValue)).Invoke(null, new object[] { obj, propertyInfo });

			if (delegateObj == null)
				throw new NullReferenceException("Can't create updater for property " + propertyInfo.Name);

			return (Action<TValue>)delegateObj;
		}

		public static Action<TValue> GenericCreateUpdater<TObject, TValue>(this TObject obj, PropertyInfo propertyInfo)
			where TObject : ILocalizationAware
		{
			if (propertyInfo.CanWrite)
			{
				// GetSetMethod without arguments returns only a public setter, so a private or
				// protected setter also ends in the read-only exception below.
				var setMethod	= propertyInfo.GetSetMethod();
				if (setMethod != null)
				{
					// This is an open instance delegate: TObject must declare or inherit the
					// property, and TValue must be compatible with the property type, or
					// CreateDelegate throws ArgumentException.
					var setter = (Action<TObject, TValue>)Delegate.CreateDelegate(typeof(Action<TObject, TValue>), setMethod);
					// The returned closure keeps obj alive and always writes to that one instance.
					return delegate (TValue value)
					{
						setter(obj, value);
					};
				}
			}

			throw new InvalidOperationException("The specified property " + typeof(TObject).ToString() + "." + propertyInfo.Name + " is read-only");
		}

		public static TObject SetLocalized<TObject>(this TObject obj, Expression<Func<TObject, string>> property, LocalizationSource source, string key, CultureInfo culture = null, params object[] args)
			where TObject : ILocalizationAware
		{
			SetLocalized(obj, property, IoC.Get<ILocalizationService>(), source, key, culture, args);
			return obj;
		}

		public static TObject SetLocalized<TObject>(this TObject obj, Expression<Func<TObject, string>> property, TextKey textKey, CultureInfo culture = null, params object[] args)
			where TObject : ILocalizationAware
		{
			SetLocalized(obj, property, IoC.Get<ILocalizationService>(), textKey, culture, args);
			return obj;
		}

		public static TObject SetLocalized<TObject>(this TObject obj, Expression<Func<TObject, string>> property, ILocalizationService service, LocalizationSource source, string key, CultureInfo culture = null, params object[] args)
			where TObject : ILocalizationAware
		{
			// Lookup and formatting are deferred into the getter, so each call of it reads the
			// resource afresh.
			obj.SetLocalized(property, () => string.Format(service.GetResource<string>(source, key, culture), args));
			return obj;
		}

		public static TObject SetLocalized<TObject>(this TObject obj, Expression<Func<TObject, string>> property, ILocalizationService service, TextKey textKey, CultureInfo culture = null, params object[] args)
			where TObject : ILocalizationAware
		{
			obj.SetLocalized(property, () => string.Format(service.GetResource<string>(textKey, culture), args));
			return obj;
		}

		public static TObject SetLocalized<TObject, TValue>(this TObject obj, Expression<Func<TObject, TValue>> property, LocalizationSource source, string key, CultureInfo culture = null) 
			where TObject : ILocalizationAware
		{
			// Resolves to the service overload below; TValue lets a resource of a type other than
			// string be assigned without formatting.
			obj.SetLocalized(property, IoC.Get<ILocalizationService>(), source, key, culture);
			return obj;
		}

		public static TObject SetLocalized<TObject, TValue>(this TObject obj, Expression<Func<TObject, TValue>> property, TextKey textKey, CultureInfo culture = null)
			where TObject : ILocalizationAware
		{
			obj.SetLocalized(property, IoC.Get<ILocalizationService>(), textKey, culture);
			return obj;
		}

		public static TObject SetLocalized<TObject, TValue>(this TObject obj, Expression<Func<TObject, TValue>> property, ILocalizationService service, LocalizationSource source, string key, CultureInfo culture = null)
			where TObject : ILocalizationAware
		{
			obj.SetLocalized(property, () => service.GetResource<TValue>(source, key, culture));
			return obj;
		}

		public static TObject SetLocalized<TObject, TValue>(this TObject obj, Expression<Func<TObject, TValue>> property, ILocalizationService service, TextKey textKey, CultureInfo culture = null)
			where TObject : ILocalizationAware
		{
			obj.SetLocalized(property, () => service.GetResource<TValue>(textKey, culture));
			return obj;
		}

		public static TObject SetLocalized<TObject, TValue>(this TObject obj, Expression<Func<TObject, TValue>> expression, Func<TValue> getter)
			where TObject : ILocalizationAware
		{
			// A lambda that names a field instead of a property leaves property null here.
			var property = expression.GetMemberInfo() as PropertyInfo;
			obj.SetLocalized(property, getter);

			return obj;
		}

		public static bool IsLocalized<TObject, TValue>(this TObject obj, Expression<Func<TObject, TValue>> expression)
			where TObject : ILocalizationAware
		{
			var property = expression.GetMemberInfo() as PropertyInfo;
			return obj.IsLocalized(property);
		}

		public static TObject RefreshLocalized<TObject, TValue>(this TObject obj, Expression<Func<TObject, TValue>> expression)
			where TObject : ILocalizationAware
		{
			var property = expression.GetMemberInfo() as PropertyInfo;
			obj.RefreshLocalized(property);

			return obj;
		}

		/// <summary>
		/// newValue defaults to default(TValue), so leaving it out passes null or zero to
		/// UnsetLocalized.
		/// </summary>
		public static TObject UnsetLocalized<TObject, TValue>(this TObject obj, Expression<Func<TObject, TValue>> expression, TValue newValue = default(TValue))
			where TObject : ILocalizationAware
		{
			var property = expression.GetMemberInfo() as PropertyInfo;
			obj.UnsetLocalized(property, newValue);

			return obj;
		}

		public static CultureInfo GetCurrentCulture(this ILocalizationAware current)
		{
			// When the object has no culture host, the calling thread's formatting culture is used
			// instead, so the result depends on which thread asks.
			var cultureHost = current.GetCultureHost();

			if (cultureHost != null)
				return cultureHost.Culture;

			return System.Threading.Thread.CurrentThread.CurrentCulture;
		}
	}
}
