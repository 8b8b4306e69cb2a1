/*
 * Extends the point generator contract with change notifications and a way to read the generated
 * output values.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DalroVio.Graphics;

namespace DalroVio.Audio.Models.KDSPSeries.Equalizers.PointGenerators
{
   public interface IAdvancedPointGenerator:IPointGenerator,INotifyPropertyChanged, INotifyPropertyChanging
   {
      IEnumerable<double> GetOutputValues();
   }
}
