/*
 * Builds the array of InputRoutingMode choices to offer for an amplifier, in a fixed display
 * order. The set depends on two checks: whether the amplifier is a KDSPAmplifier, and whether
 * HasKAESOP is true. It is one-way, and ConvertBack always throws.
 */
namespace DalroVio.Audio.Models.Converters
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Data;
    using DalroVio.Audio.Models.KDSPSeries;
    using DalroVio.Audio.Models.KSeries;

    [ValueConversion(typeof(KAmplifier), typeof(InputRoutingMode[]))]
    public class KAmplifierToInputRoutingModeListConverter : IValueConverter
    {
        #region static instancer
        
        
        private static class Instancer
        {
            internal static readonly KAmplifierToInputRoutingModeListConverter _Instance = new KAmplifierToInputRoutingModeListConverter();
        } 
        public static KAmplifierToInputRoutingModeListConverter Default
        { get { return Instancer._Instance; } }

        #endregion

        private KAmplifierToInputRoutingModeListConverter()
        {
        }

        #region IValueWindowsConverter Members
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The list stays empty when the value is null or not a KAmplifier, so the binding gets
            // an empty array rather than null.
            List<InputRoutingMode> cast = new List<InputRoutingMode>();

            KAmplifier amplifier = value as KAmplifier;
            if (amplifier != null)
            {
                // Off is listed first for every amplifier.
                cast.Add(InputRoutingMode.Off);
                // A DSP amplifier gets Off, All, BridgeL and BridgeR, which is 4 items. With
                // HasKAESOP set it also gets AESOP, RA, RB and RAB, for 8 items.
                if (amplifier is KDSPAmplifier)
                { 
                    cast.Add(InputRoutingMode.All);
                    cast.Add(InputRoutingMode.BridgeL);
                    cast.Add(InputRoutingMode.BridgeR);
                    if (amplifier.HasKAESOP)
                    {
                        cast.Add(InputRoutingMode.AESOP);
                        cast.Add(InputRoutingMode.RA);
                        cast.Add(InputRoutingMode.RB);
                        cast.Add(InputRoutingMode.RAB);
                    }
                }
                else if (amplifier.HasKAESOP)
                {
                    // An amplifier that is not a DSP model but has KAESOP gets Off, BridgeL, AESOP
                    // and RB, which is 4 items. Without KAESOP it gets only Off.
                    cast.Add(InputRoutingMode.BridgeL);
                    cast.Add(InputRoutingMode.AESOP);
                    cast.Add(InputRoutingMode.RB);
                }
            
            }

            return cast.ToArray();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back from InputRoutingMode array to KAmplifier");
        }

        #endregion

    }
}
