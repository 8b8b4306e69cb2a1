using System;
using System.Linq;
using System.Reflection;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.Flexa.Blocks.Harmonics
{
    /// <summary>
    /// Copies of the components of a harmonics block, for its Clone.
    /// </summary>
    internal static class ComponentCopyExtensions
    {
        private static readonly MethodInfo s_memberwiseClone =
            typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        /// A copy of the component: the same container, state details, command and states, with no
        /// listener of the original's events.
        /// </summary>
        public static T Copy<T>(this T component) where T : class, IComponent
        {
            if (component == null)
                return null;

            var copy = (T)s_memberwiseClone.Invoke(component, null);
            for (var type = copy.GetType(); type != null; type = type.BaseType)
            {
                var events = type.GetEvents(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Select(x => x.Name).ToList();
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Delegate).IsAssignableFrom(field.FieldType) && events.Contains(field.Name))
                        field.SetValue(copy, null);
                }
            }

            return copy;
        }
    }
}
