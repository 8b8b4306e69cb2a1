using DalroVio.Entities;
using DalroVio.Globalization;
using DalroVio.Graphics;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using DalroVio.Audio.Common.HistoryMonitor.Interfaces;
using Rect = DalroVio.Graphics.Rect;

namespace DalroVio.Audio.Common.Windows.HistoryMonitor.Interfaces
{
    public interface IHistoryGenerator : IPointGenerator, IProvideUniqueId, IProvideReferencePoints, INotifyPropertyChanged
    {
        /// <summary>
        /// X runs over 0..HistorySize-1 and Y over Min..Max.
        /// </summary>
        Rect Bounds { get; }

        double Max { get; }

        double Min { get; }

        /// <summary>
        /// MinValue and MaxValue are the extremes currently observed; Min and Max are the
        /// configured range.
        /// </summary>
        double MinValue { get; }

        double MaxValue { get; }

        double SmallChange { get; }

        UnitMeasure UnitMeasure { get; }

        int HistorySize { get; }

        void ClearReferenceValues();

        void SetReferenceValues(IEnumerable<double> values);

        /// <summary>
        /// Calls the cell to update.
        /// <para>This should be in charge of forcing the renderer to redraw as well as taking care of the cell's history.</para>
        /// </summary>
        void Tick(int index, bool redraw);
    }
}
