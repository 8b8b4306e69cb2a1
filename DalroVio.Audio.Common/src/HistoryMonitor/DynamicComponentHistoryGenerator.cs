/*
 * Builds a history for a ranged remote component of any numeric struct type by passing its remote
 * state through a caller's conversion to double.
 */
using System;
using DalroVio.Audio.Common.HistoryMonitor.Interfaces;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;

namespace DalroVio.Audio.Common.HistoryMonitor
{
    public class DynamicComponentHistoryGenerator<T> : DynamicHistoryGenerator<IRemoteComponent<T>> where T : struct , IComparable , IFormattable , IConvertible , IComparable<T>, IEquatable<T>
    {
        /// <summary>
        /// Plot limits are the range minimum and maximum passed through the same conversion, so the
        /// state details must be RangedStateDetails&lt;T&gt; or the cast throws.
        /// </summary>
        public DynamicComponentHistoryGenerator(IRemoteComponent<T> component, Func<T, double> convertValue, int historySize) 
            : base(component, x => convertValue(x.RemoteState), component.GetGlobalUniqueId(), historySize, convertValue(((RangedStateDetails<T>)component.StateDetails).Minimum), convertValue(((RangedStateDetails<T>)component.StateDetails).Maximum), HistoryGenerator<T>.ExtractSmallChange(component), HistoryGenerator<T>.ExtractUnitMeasure(component))
        {
        }
    }
}
