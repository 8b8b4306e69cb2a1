/*
 * Turns an AES3 no-link behaviour value and the entity model it belongs to into a localization
 * text key. Models whose name contains "Duecanali" get their own key for
 * StopTrasmittingOnRemoteControl, and every other case goes to the general enum-to-key converter.
 * The single shared instance is reached through Default, and conversion only works one way.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Models.Localization;
using DalroVio.Entities;
using DalroVio.Windows.Markup.Localization;

namespace DalroVio.Audio.Models.Windows.Converters
{
    public class AES3NoLinkBehaviourExtendedMultiConverter : IMultiValueConverter
    {
        /// <summary>
        /// The shared instance lives in a nested class, so it is built by the runtime's thread-safe
        /// type initialisation.
        /// </summary>
        private static class Instancer
        {
            internal static readonly AES3NoLinkBehaviourExtendedMultiConverter
                _Instance =
                    new AES3NoLinkBehaviourExtendedMultiConverter();
        }

        public static AES3NoLinkBehaviourExtendedMultiConverter Default
        {
            get
            {
                return Instancer._Instance;
            }
        }

        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any count other than exactly two returns Binding.DoNothing and leaves the target
            // unchanged. Values of other types, such as DependencyProperty.UnsetValue, make the
            // casts below throw.
            if (values != null && values.Length == 2)
            {
                var value = (AES3NoLinkBehaviour)values[0];
                var entityModel = (IEntityModel)values[1];

                string result;

                // The test is a case-sensitive substring match, and a null Name throws here.
                if (entityModel.Name.Contains("Duecanali") && value == AES3NoLinkBehaviour.StopTrasmittingOnRemoteControl)
                {
                    result = TextKeysAudioModels.DuecanaliAes3NoLinkBehaviour.Key;
                }
                else
                {
                    // The as-cast turns a non-string result into null.
                    result = EnumToKeyWMLConverter.Default.Convert(value, typeof(string), null, null) as string;
                }

                return result;
            }

            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back");
        }

        #endregion IMultiValueConverter Members
    }
}
