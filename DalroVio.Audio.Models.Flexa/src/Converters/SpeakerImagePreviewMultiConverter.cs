/*
 * Chooses the preview brush for a speaker from two bound values: a speaker model type and an
 * optional image location string. With no string, each listed model type maps to a fixed brush
 * from SpeakerModelsBrushes. With a string, an image brush is built from it, and a failure while
 * building it returns a red brush instead.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DalroVio.Audio.Windows;
using DalroVio.Entities.Windows.Speakers;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    public class SpeakerImagePreviewMultiConverter : IMultiValueConverter
    {
        #region Singleton

        public static SpeakerImagePreviewMultiConverter Default => Instancer._Instance;

        /// <summary>
        /// Initializes a new instance of the <see cref="SpeakerImagePreviewMultiConverter"/> class. 
        /// This constructor is private because this class implements a Singleton pattern.
        /// </summary>
        private SpeakerImagePreviewMultiConverter()
        {
        }

        private static class Instancer
        {
            internal static readonly SpeakerImagePreviewMultiConverter _Instance
                = new SpeakerImagePreviewMultiConverter();
        }

        #endregion

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // At least two values are needed; any values after the second are ignored.
            if (values == null || values.Length < 2)
                return Binding.DoNothing;

            // A null first value, or any value that is not a SpeakerModelType, leaves the target
            // unchanged.
            if (!(values[0] is SpeakerModelType))
                return Binding.DoNothing;

            SpeakerModelType type = (SpeakerModelType)values[0];
            // The as cast means any non-string second value, not only null, falls through to the
            // per-type default brush.
            string size = values[1] as string;

            if (size == null)
            {
                switch (type)
                {
                    case SpeakerModelType.LineArray:
                        return SpeakerModelsBrushes.BRUSH_MediumLineArray;
                    case SpeakerModelType.SingleSub:
                        return SpeakerModelsBrushes.BRUSH_SubSingle15;
                    case SpeakerModelType.DoubleSub:
                        return SpeakerModelsBrushes.BRUSH_SubDouble15;
                    case SpeakerModelType.PointSource:
                        return SpeakerModelsBrushes.BRUSH_SmallPointSource;
                    case SpeakerModelType.Wedge:
                        return SpeakerModelsBrushes.BRUSH_Wedge;
                    case SpeakerModelType.MediumSub:
                        return SpeakerModelsBrushes.BRUSH_MediumSub;
                    case SpeakerModelType.CardioStack:
                        return SpeakerModelsBrushes.BRUSH_CardioStack;
                    case SpeakerModelType.Column:
                        return SpeakerModelsBrushes.BRUSH_Column;
                    case SpeakerModelType.Ceiling:
                        return SpeakerModelsBrushes.BRUSH_Ceiling;
                    case SpeakerModelType.Mover:
                        return SpeakerModelsBrushes.BRUSH_Mover;
                    default:
                        // A model type without a case here throws out of Convert; unlike the image
                        // path below, this exception is not caught, so each new enum member needs
                        // its own case.
                        throw new ArgumentOutOfRangeException();
                }
            }
            try
            {
                // new Uri(string) only accepts absolute URIs, so a relative path or an empty
                // string throws UriFormatException and yields Brushes.Red, as does any exception
                // thrown while creating the BitmapImage.
                return new ImageBrush(new BitmapImage(new Uri(size)));
            }
            catch (Exception)
            {
                return Brushes.Red;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");
        }
    }
}
