/*
 * Multi-binding converter that labels a wire size as text. Under the Imperial measure system, it
 * looks the size up in a static AWG table. Any other system, or a size not in the table, gets the
 * number's own text. Both methods are virtual, so a subclass can change the mapping.
 */
using DalroVio.Globalization;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Common.Components.Converters
{
    public class WireGaugeToTextMultiConverter : IMultiValueConverter
    {
        #region Private fields

        /// <summary>
        /// Filled once in the static constructor with 30 entries, from "AWG 1" to "AWG 30". The
        /// keys are matched exactly as doubles, with no rounding or nearest match.
        /// </summary>
        private static readonly Dictionary<double, string> m_WireGaugeTable = new Dictionary<double, string>();

        #endregion

        #region Instance definition
        private static class Instancer
        {
            internal static readonly WireGaugeToTextMultiConverter _Instance = new WireGaugeToTextMultiConverter();
        }

        public static WireGaugeToTextMultiConverter Default
        {
            get { return Instancer._Instance; }
        }
        #endregion

        #region Constructors

        static WireGaugeToTextMultiConverter()
        {
            // Keys must equal the bound double bit for bit. A computed 5.2700000001 misses the
            // "AWG 10" entry and is shown as a number.
            m_WireGaugeTable[42.4] = "AWG 1";
            m_WireGaugeTable[33.6] = "AWG 2";
            m_WireGaugeTable[26.7] = "AWG 3";
            m_WireGaugeTable[21.2] = "AWG 4";
            m_WireGaugeTable[16.8] = "AWG 5";
            m_WireGaugeTable[13.3] = "AWG 6";
            m_WireGaugeTable[10.6] = "AWG 7";
            m_WireGaugeTable[8.35] = "AWG 8";
            m_WireGaugeTable[6.62] = "AWG 9";
            m_WireGaugeTable[5.27] = "AWG 10";
            m_WireGaugeTable[4.15] = "AWG 11";
            m_WireGaugeTable[3.31] = "AWG 12";
            m_WireGaugeTable[2.63] = "AWG 13";
            m_WireGaugeTable[2.08] = "AWG 14";
            m_WireGaugeTable[1.65] = "AWG 15";
            m_WireGaugeTable[1.31] = "AWG 16";
            m_WireGaugeTable[1.04] = "AWG 17";
            m_WireGaugeTable[0.823] = "AWG 18";
            m_WireGaugeTable[0.653] = "AWG 19";
            m_WireGaugeTable[0.519] = "AWG 20";
            m_WireGaugeTable[0.412] = "AWG 21";
            m_WireGaugeTable[0.325] = "AWG 22";
            m_WireGaugeTable[0.259] = "AWG 23";
            m_WireGaugeTable[0.205] = "AWG 24";
            m_WireGaugeTable[0.163] = "AWG 25";
            m_WireGaugeTable[0.128] = "AWG 26";
            m_WireGaugeTable[0.102] = "AWG 27";
            m_WireGaugeTable[0.0804] = "AWG 28";
            m_WireGaugeTable[0.0646] = "AWG 29";
            m_WireGaugeTable[0.0503] = "AWG 30";
        }

        #endregion

        #region IMultiValueConverter Members

        public virtual object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values != null && values.Length == 2 && values[0] != null && values[1] != null && values[0] is double && values[1] is MeasureSystem)
            {
                var diameter = (double)values[0];

                var system = (MeasureSystem)values[1];

                string gauge;

                // For example, Imperial with 5.27 gives "AWG 10". Imperial with 5.3, or any other
                // system with 5.27, falls through to the numeric text.
                if (system == MeasureSystem.Imperial && m_WireGaugeTable.TryGetValue(diameter, out gauge))
                {
                    return gauge;
                }

                // Uses the parameterless ToString, so the culture argument is not applied here.
                return diameter.ToString();
            }

            // Bad or missing input clears the target to an empty string instead of leaving it
            // unchanged.
            return string.Empty;
        }

        public virtual object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // This conversion is not supported.
            throw new NotSupportedException();
        }
        #endregion
    }
}
