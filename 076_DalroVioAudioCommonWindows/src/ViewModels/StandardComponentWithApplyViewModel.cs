using System;

using DalroVio.MVVM.Interfaces;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Windows.ViewModels; 

/// <summary>
/// Holds the value locally until it is applied; editing it never writes to the model, and it starts
/// at default(V).
/// </summary>
public class StandardComponentWithApplyViewModel<T, V> : StandardComponentViewModel<T, V>, IViewModelCanApply
where T : IRemoteableComponent<V> where V : struct, IComparable, IFormattable, IConvertible, IComparable<V>, IEquatable<V> { 

    V m_Value = default;

    protected override V GetValue() {
        return m_Value;
    }

    protected override void SetValue(V value) {
        // Equal values raise no notification.
        if (m_Value.Equals(value)) { return; }
        m_Value = value;
        OnPropertyChanged(nameof(Value));
    }

}
