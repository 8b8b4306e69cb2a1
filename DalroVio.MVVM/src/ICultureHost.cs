/*
 * Contract for an object that owns the current culture and measure system and raises
 * CultureChanged with the old and new culture.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using DalroVio.ComponentModel;
using DalroVio.Globalization;

namespace DalroVio.MVVM
{
    public interface ICultureHost
    {
        event EventHandler<ValueChangedEventArgs<CultureInfo>> CultureChanged;

        CultureInfo Culture { get; set; }

        MeasureSystem MeasureSystem { get; set; }

        ReadOnlyCollection<MeasureSystem> AvailableMeasureSystems { get; }

        CultureInfo DefaultCulture { get; }
    }
}
