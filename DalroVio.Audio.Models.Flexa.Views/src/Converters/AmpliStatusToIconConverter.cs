/*
 * Maps an AmplifierStatus value to an image from ImagesLibrary for a one-way WPF binding, through
 * a single shared instance exposed as Default. The four limit and reachability warnings share
 * WhiteWarning. Muted, OK and the pair of input and synchronization faults each get their own
 * image. Any other status value throws, and ConvertBack always throws, so the converter cannot
 * serve a two-way binding.
 */
namespace DalroVio.Audio.Models.Flexa.Views.Converters;

using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Data;

using DalroVio.Audio.Common.Windows.Helpers;
using DalroVio.Images;

public class AmpliStatusToIconConverter : IValueConverter
{
    /// <summary>
    /// The nested class's static initializer builds the one instance the first time Default is
    /// read.
    /// </summary>
    private static class Instancer
    {
        internal static readonly AmpliStatusToIconConverter _Instance = new AmpliStatusToIconConverter();
    }

    public static AmpliStatusToIconConverter Default => Instancer._Instance;

    private AmpliStatusToIconConverter()
    { }
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        AmplifierStatus amp;

        // A null or non-status value returns Binding.DoNothing, so the target keeps its current
        // image instead of being cleared.
        if (value is AmplifierStatus)
            amp = (AmplifierStatus)value;
        else
            return Binding.DoNothing;

        switch (amp)
        {
            case AmplifierStatus.CurrentOrVoltageLimitIntervention:
            case AmplifierStatus.TemperatureLimitIntervention:
            case AmplifierStatus.FanSpeedLimitIntervention:
            case AmplifierStatus.LoudspeakersNotReachable:
                return ImagesLibrary.WhiteWarning;
            case AmplifierStatus.Muted:
                return ImagesLibrary.BRUSH_Blink;
            case AmplifierStatus.OK:
                return ImagesLibrary.CheckCircle;
            case AmplifierStatus.AnalogInputOverload:
            case AmplifierStatus.AmplifierDesynchronization:
                return ImagesLibrary.CableConnect;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException("Not implemented");
    }
}
