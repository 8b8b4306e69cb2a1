/*
 * Finds a property by name the way Type.GetProperty does, but keeps looking when the type itself
 * does not declare it. The search goes first to each interface the type implements, then
 * recursively up the base-type chain. It returns the first match, or null when nothing is found.
 * The shorter overloads check their arguments and fill in defaults: public instance and static
 * members, any return type, no index parameters, and the default binder.
 */
using System;
using System.Reflection;

namespace it.aldalia.Util.Reflection
{
    public static class TypeHelper
    {
        public static PropertyInfo DeepGetProperty(Type t, string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            // Type.EmptyTypes limits the search to non-indexed properties.
            return DeepGetProperty(t, name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public, null, null, Type.EmptyTypes, null);
        }

        public static PropertyInfo DeepGetProperty(Type t, string name, BindingFlags bindingAttr)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            return DeepGetProperty(t, name, bindingAttr, null, null, Type.EmptyTypes, null);
        }

        /// <summary>
        /// Unlike the other overloads, this one requires a returnType, so only properties of that
        /// type match.
        /// </summary>
        public static PropertyInfo DeepGetProperty(Type t, string name, Type returnType)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            if (returnType == null)
            {
                throw new ArgumentNullException("returnType");
            }

            return DeepGetProperty(t, name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public, null, returnType, Type.EmptyTypes, null);
        }

        public static PropertyInfo DeepGetProperty(Type t, string name, Type[] types)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            if (types == null)
            {
                throw new ArgumentNullException("types");
            }

            return DeepGetProperty(t, name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public, null, null, types, null);
        }

        public static PropertyInfo DeepGetProperty(Type t, string name, Type returnType, Type[] types)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            if (types == null)
            {
                throw new ArgumentNullException("types");
            }

            return DeepGetProperty(t, name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public, null, returnType, types, null);
        }

        public static PropertyInfo DeepGetProperty(Type t, string name, Type returnType, Type[] types, ParameterModifier[] modifiers)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            if (types == null)
            {
                throw new ArgumentNullException("types");
            }

            return DeepGetProperty(t, name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public, null, returnType, types, modifiers);
        }

        /// <summary>
        /// This overload does no null checks of its own and passes every argument unchanged to each
        /// GetProperty call. The same filters therefore apply at every level.
        /// </summary>
        public static PropertyInfo DeepGetProperty(Type t, string name, BindingFlags bindingAttr, Binder binder, Type returnType, Type[] types, ParameterModifier[] modifiers)
        {
            PropertyInfo pi = t.GetProperty(name, bindingAttr, binder, returnType, types, modifiers);

            if (pi != null)
            {
                return pi;
            }

            // Interfaces are searched in the order GetInterfaces returns them, and the first
            // interface that declares the property wins.
            Type[] inters = t.GetInterfaces();
            foreach (Type i in inters)
            {
                pi = i.GetProperty(name, bindingAttr, binder, returnType, types, modifiers);

                if (pi != null)
                {
                    return pi;
                }
            }

            // The recursion stops at a type with no base type, such as object, which returns null
            // when it has no match.
            if (t.BaseType != null)
            {
                pi = TypeHelper.DeepGetProperty(t.BaseType, name, bindingAttr, binder, returnType, types, modifiers);

                if (pi != null)
                {
                    return pi;
                }
            }

            return null;
        }
    }
}
