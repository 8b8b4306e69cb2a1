using System;
using System.Collections.ObjectModel;
using System.Globalization;
using DalroVio.ComponentModel;

namespace DalroVio.Globalization.Interfaces
{
    /// <summary>
    /// Holds the culture and measure system the application shows its texts and values in.
    /// </summary>
    public interface ICultureHost
    {
        /// <summary>
        /// Carries both old and new culture.
        /// </summary>
        event EventHandler<ValueChangedEventArgs<CultureInfo>> CultureChanged;

        CultureInfo Culture { get; set; }

        MeasureSystem MeasureSystem { get; set; }

        ReadOnlyCollection<MeasureSystem> AvailableMeasureSystems { get; }

        /// <summary>
        /// Culture to fall back to when none has been chosen.
        /// </summary>
        CultureInfo DefaultCulture { get; }
    }
}
