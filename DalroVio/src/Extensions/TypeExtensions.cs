namespace DalroVio.Extensions;

public static class TypeExtensions
{
	private static readonly System.Collections.Concurrent.ConcurrentDictionary<Type, object> m_FoundationInstances = new System.Collections.Concurrent.ConcurrentDictionary<Type, object>();

	/// <summary>
	/// The type's foundation instance: one a type, made once through its parameterless constructor
	/// (for a device family, the family as its type defines it, whatever identifier the instance at
	/// hand was built with). Throws where the type has no such constructor.
	/// </summary>
	public static object GetFoundationInstance(this Type type) {
		return m_FoundationInstances.GetOrAdd(type, t => Activator.CreateInstance(t));
	}
	/// <summary>
	/// True for reference types and nullable value types.
	/// </summary>
	public static bool AcceptsNullAsValidValue(this Type type) {
		return !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
	}

	/// <summary>
	/// True when the type is, derives from or implements <paramref name="implemented" />; an open
	/// generic <paramref name="implemented" /> (e.g. IList&lt;&gt;) matches any of its constructions.
	/// </summary>
	public static bool IsImplementationOf(this Type type, Type implemented) {
		if (implemented.IsAssignableFrom(type)) {
			return true;
		}

		if (!implemented.IsGenericTypeDefinition) {
			return false;
		}

		for (var current = type; current != null; current = current.BaseType) {
			if (current.IsGenericType && current.GetGenericTypeDefinition() == implemented) {
				return true;
			}
		}

		return type.GetInterfaces().Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == implemented);
	}

	/// <summary>
	/// True when <paramref name="type" /> or one of its base classes, other than those
	/// <paramref name="ignoreAncestor" /> skips, is assignable from <paramref name="other" />: the
	/// two types share that ancestor.
	/// </summary>
	public static bool IsAncestorAssignableFrom(this Type type, Type other, Func<Type, bool> ignoreAncestor) {
		if (other == null) {
			return false;
		}

		for (var ancestor = type; ancestor != null; ancestor = ancestor.BaseType) {
			if (ignoreAncestor != null && ignoreAncestor(ancestor)) {
				continue;
			}

			if (ancestor.IsAssignableFrom(other)) {
				return true;
			}
		}

		return false;
	}
}
