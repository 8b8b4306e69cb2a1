/*
 * Maps a speaker model type to Visible or Collapsed through a fixed predicate. There are two
 * shared instances: Sub tests IsSub and Top tests IsTop. Anything that is not a SpeakerModelType,
 * null included, collapses the element.
 */
using System;
using System.Windows;
using System.Windows.Data;
using DalroVio.Audio.Entities.Extensions;
using DalroVio.Entities.Windows.Speakers;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class SpeakerTypeToVisibilityConverter : IValueConverter
    {
        #region Fields

        /// <summary>
        /// Decides visibility. It is set once by the constructor and never changed, so each
        /// instance keeps its own rule.
        /// </summary>
        private readonly Func<SpeakerModelType, bool> m_predicate;
        #endregion

        #region Properties

        public static SpeakerTypeToVisibilityConverter Sub
        {
            get { return Instancer._Sub; }
        }

        public static SpeakerTypeToVisibilityConverter Top
        {
            get { return Instancer._Top; }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Private, so the two instances built in Instancer are the only ones.
        /// </summary>
        private SpeakerTypeToVisibilityConverter(Func<SpeakerModelType, bool> predicate)
        {
            m_predicate = predicate;
        }
        #endregion

        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            SpeakerModelType type;
            // Only a boxed SpeakerModelType passes; null or any other type falls through to
            // Collapsed instead of throwing on the cast.
            if(value is SpeakerModelType)
            {
                type = (SpeakerModelType)value;
            }
            else
            {
                return Visibility.Collapsed;
            }
            return m_predicate(type) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException("Not implemented");
        }
        #endregion

        #region Instancer

        private static class Instancer
        {
            /// <summary>
            /// Each instance wraps one of the IsSub and IsTop extension methods on
            /// SpeakerModelType.
            /// </summary>
            internal static readonly SpeakerTypeToVisibilityConverter _Sub = new SpeakerTypeToVisibilityConverter((type) => type.IsSub());
            
            internal static readonly SpeakerTypeToVisibilityConverter _Top = new SpeakerTypeToVisibilityConverter((type) => type.IsTop());
        }
        #endregion
    }
}
