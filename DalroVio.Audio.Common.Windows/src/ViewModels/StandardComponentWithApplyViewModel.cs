using System;

using DalroVio.MVVM.Interfaces;
using DalroVio.Entities.Components.Generic;
using DalroVio.Audio.Common.ViewModels;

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

    /// <summary>
    /// A pending change is a local value that differs from the model's editable state.
    /// </summary>
    public virtual bool ShouldApply() {
        return !m_Value.Equals(Model.EditableState);
    }

    /// <summary>
    /// Writes the local value to the model.
    /// </summary>
    public virtual void Apply() {
        Model.EditableState = m_Value;
    }

}
