/*
 * Copies parametric filter settings between an equalizer and IirFilterStatus records, in both
 * directions. Reading flattens every layer's filters, keeps only the IParametricFilter ones, and
 * maps each to a status in layer-then-filter order. Writing walks the same flattened order and
 * applies the statuses by position. The two lists line up only while the equalizer's layers and
 * filters stay unchanged between the read and the write.
 */
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.InstallSys.Statuses;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Common.Equalizers.Helpers;

public static class EqualizerInstSysHelper
{
    public static IirFilterStatus GetIirFilterStatus(IParametricFilter filter)
    {
        IirFilterStatus status = new IirFilterStatus()
        {
            Gain = filter.Gain.EditableState,
            Frequency = filter.Frequency.EditableState,
            Q = filter.Q.EditableState,
            Slope = filter.Slope.EditableState,
            Type = filter.Type.EditableState,
            Enable = filter.Enable.EditableState,
            Index = (UInt32)filter.Id,
        };
        return status;
    }

    public static List<IirFilterStatus> GetIirFilterStatuses(IEqualizer eq)
    {
        return eq.Layers.SelectMany((x) => x.Filters).OfType<IParametricFilter>().Select(GetIirFilterStatus).ToList();
    }

    /// <summary>
    /// Writes six editable values back and always returns true. The status's Index is not read, so
    /// only the caller decides which filter is changed.
    /// </summary>
    public static Boolean SetIirFilterStatus(IParametricFilter filter, IirFilterStatus status)
    {
        filter.Enable.EditableState = status.Enable;
        filter.Frequency.EditableState = status.Frequency;
        filter.Type.EditableState = status.Type;
        filter.Q.EditableState = status.Q;
        filter.Slope.EditableState = status.Slope;
        filter.Gain.EditableState = status.Gain;
        return true;
    }

    public static Boolean SetIirFilterStatuses(IEqualizer eq, List<IirFilterStatus> statusses)
    {
        List<IParametricFilter> filters = eq.Layers.SelectMany((x) => x.Filters).OfType<IParametricFilter>().ToList();

        // Pairs filters and statuses by position and stops at the shorter list. With 5 filters and
        // 3 statuses, filters 0 to 2 are updated and filters 3 and 4 keep their values.
        int count = Math.Min(filters.Count, statusses.Count);
        Boolean success = true;
        for (Int32 i = 0; i < count; i++)
        {
            if (!SetIirFilterStatus(filters[i], statusses[i]))
                success = false;
        }
        return success;
    }
}
