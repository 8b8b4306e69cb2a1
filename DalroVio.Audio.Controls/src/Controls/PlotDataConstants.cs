/*
 * Compile-time unit format strings, a number-to-text parameter, and the width, height and content
 * alignment used for plot parameters.
 */
using DalroVio.Extensions;
using System.Windows;

namespace DalroVio.Audio.Controls;

/// <summary>
/// Central source for custom plot constants
/// </summary>
public static class PlotDataConstants
{
    /// <summary>
    /// Each format puts the value at {0}, so 1000 gives "1000 Hz".
    /// </summary>
    public const string FREQUENCY_FORMAT = "{0} Hz";
    public const string GAIN_FORMAT = "{0} dB";
    public const string SLOPE_FORMAT = "{0} oct";
    public const string PARAMETRIC_SLOPE_FORMAT = "{0} 1/oct";
    public const string CROSSOVER_SLOPE_FORMAT = "{0} dB/oct";

    public const string DEFAULT_NUMBER_TO_TEXT_PARAMETER = "{None, Kilo}";

    public const double PARAMETERS_WIDTH = 110.0;
    public const double PARAMETERS_HEIGHT = 30.0;
    public const HorizontalAlignment PARAMETERS_CONTENT_ALIGNMENT = HorizontalAlignment.Center;
}
