/*
 * Point source that feeds a history plot. It exposes drawing bounds, two pairs of value limits, a
 * small-change step, a unit and a history length. It can hold or clear a set of reference values,
 * and it advances through Tick, which takes an index and a redraw flag.
 */
using DalroVio.Entities;
using DalroVio.Globalization;
using DalroVio.Graphics;
using System.Collections.Generic;
using System.ComponentModel;

namespace DalroVio.Audio.Common.HistoryMonitor.Interfaces
{
    public interface IHistoryGenerator : IPointGenerator, INotifyPropertyChanged, IProvideUniqueId, IProvideReferencePoints
    {
        Rect Bounds { get; }

        double Max { get; }
        double Min { get; }

        double MinValue { get; }
        double MaxValue { get; }

        double SmallChange { get; }
        UnitMeasure UnitMeasure { get; }
        int HistorySize { get; }

        void ClearReferenceValues();
        void SetReferenceValues(IEnumerable<double> values);

        void Tick(int index, bool redraw);
    }
}
