namespace DalroVio.Audio.Models.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    using DalroVio.Audio.Common.KDSP;
    using DalroVio.Audio.Models.KDSPSeries;
    using DalroVio.Audio.Models.Localization;
    using DalroVio.Entities;
    using DalroVio.Windows.Extensions;
    using DalroVio.Windows.Markup.Localization;

    /// <summary>
    /// This class represents a multiple converter to obtain the correct aes no-link behaviour description based on the selected product.
    /// </summary>
    public class AES3NoLinkBehaviourExtendedMultiConverter : IMultiValueConverter
    {
        #region Public properties

        /// <summary>
        /// Gets the instance of the converter class.
        /// </summary>
        public static AES3NoLinkBehaviourExtendedMultiConverter Default
        {
            get
            {
                return Instancer._Instance;
            }
        }

        #endregion

        #region Public methods

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Exactly two values are expected: the behaviour first and the entity model second.
            // Any other count makes the binding do nothing.
            if (values != null && values.Length == 2)
            {
                // The unboxing cast and the IEntityModel cast throw if the binding supplies other
                // types, including unset values.
                var behaviour = (AES3NoLinkBehaviour)values[0];
                string result;

                //which model the info_aes3NoLinkBehaviour_item comes from?
                if (((IEntityModel)values[1]).Name.Contains("Duecanali") && behaviour == AES3NoLinkBehaviour.FreeProg)
                {
                    //Duecanali uses a specific traduction: e so... make a specific converting first
                    result = TextKeys.DuecanaliAes3NoLinkBehaviour;
                }
                else
                {
                    // every DA use a standard la traduction
                    result = EnumToKeyWMLConverter.Default.Convert(behaviour, typeof(string), null, null) as string;
                }

                // The result is a localization key, not display text.
                return result;
            }

            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back");
        }

        #endregion

        #region Private members

        /// <summary>
        /// This nested class provides a singleton instance for the AES3NoLinkBeahaviourExtendedMultiConverter class.
        /// </summary>
        private static class Instancer
        {
            #region Internal fields

            internal static readonly AES3NoLinkBehaviourExtendedMultiConverter _Instance = new AES3NoLinkBehaviourExtendedMultiConverter();

            #endregion
        }

        #endregion
    }
}
