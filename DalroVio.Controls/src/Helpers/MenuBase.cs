using System.Reflection;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace DalroVio.Controls.Helpers
{
    public static class MenuBase
    {
        public static bool IsDescendant(DependencyObject reference, DependencyObject node)
        {
            // Looks up WPF's non-public MenuBase.IsDescendant by reflection on every call; if it
            // is not found, the result is false.
            MethodInfo preRequestInformation = typeof(System.Windows.Controls.Primitives.MenuBase).GetMethod("IsDescendant", BindingFlags.NonPublic | BindingFlags.Static);

            // fail safe nullcheck inside isdescendant method will always exists (if WPF.Net dont change anything to WPF)
            if (preRequestInformation == null)
                return false;

            return (bool?)preRequestInformation.Invoke(null, new object[] { reference, node}) ?? default(bool);
        }
    }
}
