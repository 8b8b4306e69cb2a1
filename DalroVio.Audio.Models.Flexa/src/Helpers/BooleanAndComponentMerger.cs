/*
 * Keeps the logical AND of the State values of a fixed list of boolean components and raises a
 * change notification only when that combined value flips. The constructor subscribes to each
 * component's PropertyChanged and computes the starting value. Every State change recomputes the
 * AND across all components. Disposal removes the handlers again.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DalroVio.BaseImplementations;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Models.Flexa.Helpers;

public class BooleanAndComponentMerger : DisposablePropertyChangedBase
{
    private readonly IReadOnlyList<IComponent<bool>> m_components;
    private bool m_state;
    public bool State
    {
        get => m_state;
        private set
        {
            if (m_state == value)
                return;

            m_state = value;
            OnPropertyChanged(nameof(State));
        }
    }

    public BooleanAndComponentMerger(IReadOnlyList<IComponent<bool>> components)
    {
        foreach (var component in components)
            component.PropertyChanged += component_PropertyChanged;

        m_components = components;
        // Set through the field so construction raises no notification; an empty list gives true.
        m_state = components.All(x => x.State);
    }

    private void component_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Other property changes are ignored, and the State setter raises nothing when the AND is
        // unchanged.
        if (e.PropertyName == nameof(IComponent<bool>.State))
            State = m_components.All(x => x.State);
    }

    protected override void DisposeManagedResources()
    {
        foreach (var component in m_components)
            component.PropertyChanged -= component_PropertyChanged;

        base.DisposeManagedResources();
    }
}
