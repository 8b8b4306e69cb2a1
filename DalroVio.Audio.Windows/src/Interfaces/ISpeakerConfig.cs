using System.Collections.Generic;
using System.Windows.Controls;
using DalroVio.Audio.Windows.Enums;
using DalroVio.Audio.Entities.RoutingLayout.Enums;
using DalroVio.Audio.Windows.RoutingLayout;
using DalroVio.Entities.Components;
using DalroVio.Entities.Windows.ActiveSpeakers;

namespace DalroVio.Audio.Windows.Interfaces
{
    #region Rated Power

    /// <summary>
    /// Provides basic rated power definition.
    /// </summary>
    public interface IHaveRatedPowerInfo
    {
        /// <summary>
        /// Rated Power in Watt
        /// </summary>
        double Power { get; }

        /// <summary>
        /// Impedance
        /// </summary>
        double Impedance { get; }

        /// <summary>
        /// Taps with its voltage
        /// </summary>
        IReadOnlyList<IHaveRatedPowerTapsInfo> Tapses { get; }
    }

    /// <summary>
    /// Provides rated power definition for taps.
    /// </summary>
    public interface IHaveRatedPowerTapsInfo
    {
        /// <summary>
        /// Tap voltage: 100, 70 or 25 V, using the numeric values of the enum.
        /// </summary>
        RatedPowerTapsVoltage Voltage { get; }
        /// <summary>
        /// Tap values that are available at this voltage.
        /// </summary>
        IReadOnlyList<double> Taps { get; }
    }

    #endregion

    #region EQ
    /// <summary>
    /// EqInfo
    /// </summary>
    public interface IHaveManufacturerEqCategoryInfo
    {
        /// <summary>
        /// Flat curve is available
        /// </summary>
        bool FlatCurveAvailable { get; }

        /// <summary>
        /// MaxFiltersCount
        /// </summary>
        int MaxFiltersCount { get; }

        /// <summary>
        /// DefaultCurve
        /// </summary>
        string DefaultCurve { get; }

        /// <summary>
        /// Filters
        /// </summary>
        IReadOnlyDictionary<string, ManufacturerEqCurveFile> CurvesFiles { get; }
    }
    #endregion

    #region Speaker Image
    /// <summary>
    /// Settings for a custom speaker image.
    /// </summary>
    public interface IHaveSpeakerImageInfo
    {
        /// <summary>
        /// Temp file path
        /// </summary>
        string TempFilePath { get; }

        /// <summary>
        /// Custom Image Name
        /// </summary>
        string CustomImageName { get; }

        /// <summary>
        /// Custom Image Size
        /// </summary>
        SpeakerImageSize CustomImageSize { get; }

        /// <summary>
        /// Orientation in which the image is split.
        /// </summary>
        DalroVio.Graphics.Enums.Orientation Division { get; }
        /// <summary>
        /// Whether overlaid text should be made easier to read.
        /// </summary>
        bool ImproveTextReadability { get; }
        /// <summary>
        /// Image opacity as a double.
        /// </summary>
        double Opacity { get; }
    }

    #endregion
}
