/*
 * Turns a LayerMode into the description text of the mode that follows it in the enum's value
 * order, so a binding can show what the next step of the cycle will be. It is one-way, and
 * ConvertBack always throws.
 */
namespace DalroVio.Audio.Models.Converters
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Data;
    using Audio.Common.Equalizers;
    using Extensions;

    [ValueConversion(typeof(LayerMode), typeof(string))]
    public class InputEqualizerLayerModeToNextTextConverter : IValueConverter
    {
        #region static instancer
        
        
        private static class Instancer
        {
            internal static readonly InputEqualizerLayerModeToNextTextConverter _Instance = new InputEqualizerLayerModeToNextTextConverter();
        } 
        /// <summary>
        /// Returns the single shared instance held by the nested Instancer class, so bindings can
        /// reuse it.
        /// </summary>
        public static InputEqualizerLayerModeToNextTextConverter Default
        { get { return Instancer._Instance; } }

        #endregion

        /// <summary>
        /// Holds every LayerMode value in ascending numeric order, as Enum.GetValues returns them,
        /// and this order defines which mode is next.
        /// </summary>
        private static readonly IList<LayerMode> m_ModeValues = new List<LayerMode>((LayerMode[])Enum.GetValues(typeof(LayerMode)));

        #region TwoWayValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            LayerMode mode = (LayerMode)value;
            // The value must be a boxed LayerMode or the cast throws. Wrap gets the list's valid
            // index bounds, so a mode at index 1 gives 2. A value missing from the list has
            // IndexOf -1, which yields 0.
            int nextIndex = (m_ModeValues.IndexOf(mode) + 1).Wrap(0, m_ModeValues.Count - 1);
            return m_ModeValues[nextIndex].GetDescription();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back from String to LayerMode");
        }

        #endregion 

    }
}
