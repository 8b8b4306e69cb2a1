using System.Linq.Expressions;
using System.Reflection;

namespace DalroVio.Extensions
{
	public static class PropertyInfoExtensions
	{
		/// <summary>
		/// Compiles a delegate that writes the property on a <typeparamref name="TSource" /> instance. The property must have a
		/// setter (of any accessibility) and be declared on <typeparamref name="TSource" /> or one of its bases.
		/// </summary>
		public static Action<TSource, TValue> CreateSetter<TSource, TValue>(this PropertyInfo propertyInfo)
		{
			MethodInfo setMethod = propertyInfo.GetSetMethod(true);
			if (setMethod == null)
				throw new ArgumentException(string.Format("The property {0} has no setter", propertyInfo.Name), nameof(propertyInfo));

			ParameterExpression source = Expression.Parameter(typeof(TSource), "source");
			ParameterExpression value = Expression.Parameter(typeof(TValue), "value");
			Expression instance = setMethod.IsStatic ? null : Expression.Convert(source, propertyInfo.DeclaringType);
			Expression body = Expression.Call(instance, setMethod, Expression.Convert(value, propertyInfo.PropertyType));
			return Expression.Lambda<Action<TSource, TValue>>(body, source, value).Compile();
		}
	}
}
