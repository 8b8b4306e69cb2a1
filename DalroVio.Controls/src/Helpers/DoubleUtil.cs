/*
 * Exposes WPF's internal tolerance-based double comparisons as public methods, using reflection.
 * The static constructor finds the internal MS.Internal.DoubleUtil type in the assembly that
 * defines Point and caches one MethodInfo per comparison. Each public wrapper boxes its two
 * arguments and invokes the cached static method. If the type can't be found, the constructor
 * throws, and the first use of any member of this class then fails with a
 * TypeInitializationException.
 */
using System;
using System.Reflection;
using System.Windows;

namespace DalroVio.Controls.Helpers
{
    public static class DoubleUtil
    {
        static readonly MethodInfo m_areClose;
        static readonly MethodInfo m_greaterThan;
        static readonly MethodInfo m_greaterThanOrClose;
        static readonly MethodInfo m_lessThan;
        static readonly MethodInfo m_lessThanOrClose;

        static DoubleUtil()
        {
            // The type is looked up through Point's assembly, since the internal type can't be
            // referenced directly.
            var assemblyType = Assembly.GetAssembly(typeof(Point)).GetType("MS.Internal.DoubleUtil");
            if (assemblyType == null) throw new TypeLoadException("cant find MS.Internal.DoubleUtils type");

            m_lessThan = assemblyType.GetMethod("LessThan", BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            // AreClose is selected by its (double, double) signature. The other methods are
            // matched by name alone, which GetMethod resolves only when that name is unambiguous.
            m_areClose = assemblyType.GetMethod("AreClose", BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, CallingConventions.Any, new[] { typeof(double), typeof(double) }, null);
            m_greaterThan = assemblyType.GetMethod("GreaterThan", BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            m_lessThanOrClose = assemblyType.GetMethod("LessThanOrClose", BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            m_greaterThanOrClose = assemblyType.GetMethod("GreaterThanOrClose", BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
        }

        //internal static bool AreClose (double value1, double value2);
        public static bool AreClose(double value1, double value2)
        {
            // The target is null because the method is static. The boxed bool result unboxes
            // through bool?, and a null result would give false.
            return (bool?)m_areClose.Invoke(null, new object[] { value1, value2 }) ?? default(bool);
        }

        //internal static bool GreaterThan(double value1, double value2);
        public static bool GreaterThan(double value1, double value2)
        {
            return (bool?)m_greaterThan.Invoke(null, new object[] { value1, value2 }) ?? default(bool);
        }

        //internal static bool GreaterThanOrClose(double value1, double value2);
        public static bool GreaterThanOrClose(double value1, double value2)
        {
            return (bool?)m_greaterThanOrClose.Invoke(null, new object[] { value1, value2 }) ?? default(bool);
        }

        //internal static bool LessThan(double value1, double value2);
        public static bool LessThan(double value1, double value2)
        {
            return (bool?)m_lessThan.Invoke(null, new object[] { value1, value2 }) ?? default(bool);
        }

        //internal static bool LessThanOrClose(double value1, double value2);
        public static bool LessThanOrClose(double value1, double value2)
        {
            return (bool?)m_lessThanOrClose.Invoke(null, new object[] { value1, value2 }) ?? default(bool);
        }
    }
}
