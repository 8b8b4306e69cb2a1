/*
 * Picks a navigation bar brush from three boolean flags, with one shared instance for each element
 * that can be highlighted. Each public singleton carries a fixed ActiveElement. Convert combines
 * that element with the bound flags hasScene, hasPower and hasKestrel to choose either a resource
 * from Resources.Resources or Brushes.Transparent. The instances are built once in the nested
 * Instancer class and hold no mutable state, so many bindings can share one instance.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using DalroVio.Audio.Extensions.InstallationViews.Resources;

namespace DalroVio.Audio.Extensions.InstallationViews.Converter
{
    public class AppViewNavBarMultiConverter : IMultiValueConverter
    {
        private enum ActiveElement
        {
            Zones,
            Scenes,
            Power,
        }

        /// <summary>
        /// Set once in the constructor; it decides which of a combination's resources this instance
        /// returns.
        /// </summary>
        private readonly ActiveElement m_activeElement;

        public static AppViewNavBarMultiConverter PowerActive => Instancer._PowerActive;
        public static AppViewNavBarMultiConverter ZonesActive => Instancer._ZonesActive;
        public static AppViewNavBarMultiConverter ScenesActive => Instancer._ScenesActive;

        private AppViewNavBarMultiConverter(ActiveElement activeElement)
        {
            m_activeElement = activeElement;
        }

        /// <summary>
        /// Extra entries beyond the first three are ignored.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A null array, fewer than three entries, or any entry that is not a boxed bool (such
            // as DependencyProperty.UnsetValue while a binding is unresolved) gives a transparent
            // brush.
            if (values == null || values.Length < 3
                               || !(values[0] is bool hasScene)
                               || !(values[1] is bool hasPower)
                               || !(values[2] is bool hasKestrel)
            )
                return Brushes.Transparent;

            if (hasScene)
            {
                if (hasPower && hasKestrel)
                    return m_activeElement switch
                    {
                        ActiveElement.Zones => Resources.Resources.AppView_ZSP_Zones,
                        ActiveElement.Scenes => Resources.Resources.AppView_ZSP_Scenes,
                        ActiveElement.Power => Resources.Resources.AppView_ZSP_Power,
                        _ => throw new ArgumentOutOfRangeException()
                    };
                // Reached only with hasScene and hasPower but not hasKestrel. For values [true,
                // true, false], ZonesActive yields AppView_ZP_Zones while ScenesActive yields a
                // transparent brush.
                if (hasPower)
                    return m_activeElement switch
                    {
                        ActiveElement.Zones => Resources.Resources.AppView_ZP_Zones,
                        ActiveElement.Scenes => Brushes.Transparent,
                        ActiveElement.Power => Resources.Resources.AppView_ZP_Power,
                        _ => throw new ArgumentOutOfRangeException()
                    };
                // Reached with hasScene and hasKestrel but not hasPower, so here the Zones
                // instance is the transparent one.
                if (hasKestrel)
                    return m_activeElement switch
                    {
                        ActiveElement.Zones => Brushes.Transparent,
                        ActiveElement.Scenes => Resources.Resources.AppView_SP_Scenes,
                        ActiveElement.Power => Resources.Resources.AppView_SP_Power,
                        _ => throw new ArgumentOutOfRangeException()
                    };
                return Brushes.Transparent;
            }

            // Without a scene, only hasPower together with hasKestrel selects resources, taken
            // from the ZS set. Power alone is transparent.
            if (hasPower)
            {
                if (hasKestrel)
                    return m_activeElement switch
                    {
                        ActiveElement.Zones => Resources.Resources.AppView_ZS_Zones,
                        ActiveElement.Scenes => Resources.Resources.AppView_ZS_Scenes,
                        ActiveElement.Power => Brushes.Transparent,
                        _ => throw new ArgumentOutOfRangeException()
                    };

                return Brushes.Transparent;
            }

            // With neither scene nor power the result is transparent, whatever hasKestrel holds.
            return hasKestrel ? Brushes.Transparent : Brushes.Transparent;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotImplementedException();

        /// <summary>
        /// Holds the three shared instances. The constructor is private, so no other instances can
        /// be made.
        /// </summary>
        private static class Instancer
        {
            public static readonly AppViewNavBarMultiConverter _PowerActive = new AppViewNavBarMultiConverter(ActiveElement.Power);
            public static readonly AppViewNavBarMultiConverter _ZonesActive = new AppViewNavBarMultiConverter(ActiveElement.Zones);
            public static readonly AppViewNavBarMultiConverter _ScenesActive = new AppViewNavBarMultiConverter(ActiveElement.Scenes);
        }
    }
}
