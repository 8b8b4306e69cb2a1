/*
 * Adapts a remote component to DynamicHistoryGenerator, with each sample being the component's
 * state passed through convertValue. The range is the component's ranged minimum and maximum after
 * the same conversion, and the small change and unit come from HistoryGenerator<T>'s helpers.
 */
using DalroVio.Audio.Components.Details;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using System;

namespace DalroVio.Audio.Common.Windows.HistoryMonitor
{
    public class DynamicComponentHistoryGenerator<T> : DynamicHistoryGenerator<IRemoteComponent<T>>
        where T : struct, IComparable, IFormattable, IConvertible, IComparable<T>, IEquatable<T>
    {
        /// <summary>
        /// The explicit casts throw if the component's StateDetails is not
        /// RangedStateDetails&lt;T&gt;. If the conversion reverses the order of the bounds, the
        /// base constructor swaps them back.
        /// </summary>
        public DynamicComponentHistoryGenerator(IRemoteComponent<T> component, Func<T, double> convertValue, int historySize)
            : base(component, x => convertValue(x.RemoteState),
                  component.GetGlobalUniqueId(),
                  historySize,
                  convertValue(((RangedStateDetails<T>)component.StateDetails).Minimum),
                  convertValue(((RangedStateDetails<T>)component.StateDetails).Maximum),
                  HistoryGenerator<T>.ExtractSmallChange(component),
                  HistoryGenerator<T>.ExtractUnitMeasure(component)) { }
    }
}
