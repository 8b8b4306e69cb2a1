/*
 * Looks up an enum value through reflection: it finds the first member of the enum type carrying a
 * given attribute, optionally one that passes a predicate, then maps that member's name to the
 * matching value.
 */
using System;
using System.Linq;
using System.Reflection;

namespace DalroVio.Utilities
{
	public static class EnumHelper
	{
		public static TEnum FindValueFromAttribute<TEnum, TAttribute>() where TEnum : struct, Enum where TAttribute : Attribute
		{
			return FindValueFromAttribute<TEnum, TAttribute>(null);
		}

		public static TEnum FindValueFromAttribute<TEnum, TAttribute>(Func<TAttribute, bool> validate) where TEnum : struct, Enum where TAttribute : Attribute
		{
			var enumType = typeof(TEnum);
			// GetMembers includes non-field members too; only the first member with a matching
			// attribute is used, in reflection order.
			MemberInfo member = enumType.GetMembers().FirstOrDefault(x =>
			{
				var attributes = x.GetCustomAttributes(false).OfType<TAttribute>();
				return (validate != null ? attributes.FirstOrDefault(validate) : attributes.FirstOrDefault()) != null;
			});

			if (member == null)
			{
				// No match yields default(TEnum), the zero value, which callers can't tell apart
				// from a real member whose value is zero.
				return default(TEnum);
			}

			// Matches the value by comparing its ToString text with the member's name.
			return Enum.GetValues(enumType).OfType<TEnum>().FirstOrDefault(v => (v.ToString() == member.Name));
		}
	}
}
