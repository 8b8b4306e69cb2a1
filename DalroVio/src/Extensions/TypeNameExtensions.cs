using System;
using System.Linq;

namespace DalroVio.Extensions
{
    public static class TypeNameExtensions
    {
        /// <summary>
        /// The name C# source uses for the type: namespace-qualified, nested types joined with '.',
        /// generic arguments in angle brackets, e.g. "System.Collections.Generic.List&lt;System.Int32&gt;".
        /// </summary>
        public static string GetCSharpFullName(this Type type)
        {
            if (type.IsArray)
            {
                return type.GetElementType().GetCSharpFullName() + "[" + new string(',', type.GetArrayRank() - 1) + "]";
            }

            if (type.IsGenericParameter)
            {
                return type.Name;
            }

            string name = type.IsNested
                ? type.DeclaringType.GetCSharpFullName() + "." + type.Name
                : (string.IsNullOrEmpty(type.Namespace) ? type.Name : type.Namespace + "." + type.Name);

            int tick = name.LastIndexOf('`');
            if (tick >= 0)
            {
                name = name.Substring(0, tick);
            }

            if (!type.IsGenericType)
            {
                return name;
            }

            // Arguments of an enclosing generic type are already written by the declaring type.
            Type[] arguments = type.GetGenericArguments();
            int inherited = type.IsNested ? type.DeclaringType.GetGenericArguments().Length : 0;
            Type[] own = arguments.Skip(inherited).ToArray();
            if (own.Length == 0)
            {
                return name;
            }

            return name + "<" + string.Join(", ", own.Select(a => a.GetCSharpFullName())) + ">";
        }
    }
}
