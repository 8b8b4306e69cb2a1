using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Data;
using Armonia.Workspace.Localization;
using DalroVio.Audio.Windows.Enums;
using Armonia.Workspace.ViewModels;

namespace Armonia.Workspace.Converters
{
    /// <summary>
    /// Converts a rooms navigator and 2 texts in one
    /// </summary>
    public class NavigatorToTextMultiConverter : TextKeysAndBooleanToTextMultiConverter
    {
        #region Static methods and fields
        private static class Instancer
        {
            internal static readonly NavigatorToTextMultiConverter _Instance = new NavigatorToTextMultiConverter(true);
            internal static readonly NavigatorToTextMultiConverter _NotBoolean = new NavigatorToTextMultiConverter(false);
        }

        /// <summary>
        /// Gets the instance of the converter that takes the first accessible string coming from boolean convertion
        /// </summary>
        public static NavigatorToTextMultiConverter NavigatorDefault => Instancer._Instance;

        /// <summary>
        /// Gets the instance of the converter that takes the first accessible string coming not from boolean convertion
        /// </summary>
        public static NavigatorToTextMultiConverter NavigatorNotBoolean => Instancer._NotBoolean;
        #endregion

        protected NavigatorToTextMultiConverter(bool takeA = true) : base(takeA)
        {
        }

        /// <summary>
        /// Expects exactly the navigator and two texts. The navigator is reduced to "room type is
        /// Amp", and the base class then picks and localizes one of the two texts.
        /// </summary>
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length != 3)
                return Binding.DoNothing;

            var navigator = values[0] as RoomsNavigator;
            var textA = values[1] as string;
            var textB = values[2] as string;

            // Missing texts are not checked here, because the base class returns DoNothing when
            // either text is null.
            if (navigator == null)
                return Binding.DoNothing;

            return base.Convert(new object[] { navigator.RoomType == RoomType.Amp, textA, textB }, targetType, parameter, culture);
        }
    }
}
