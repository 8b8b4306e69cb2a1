/*
 * Extends a point generator with before-and-after property change notification and a sequence of
 * computed output values.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DalroVio.Graphics;

namespace DalroVio.Audio.Common.Equalizers {
    public interface IAdvancedPointGenerator : IPointGenerator, INotifyPropertyChanged, INotifyPropertyChanging {
        IEnumerable<double> GetOutputValues();
    }
}
