/*
 * Action component that can be blocked by its own restriction flag or by any restricted ancestor
 * container. It also carries per-level permission flags that GetRestrictionInfo reads.
 */
using System;

namespace DalroVio.Entities.Components;

public class RestrictedActionComponent : ActionComponent, IRestrictedComponent
{
    private bool m_restricted;


    public bool Restricted
    {
        get => this.m_restricted;

        set
        {
            if (this.m_restricted == value)
            {
                return;
            }

            this.m_restricted = value;

            // The event is raised only on a real change, so the reported old value is always the
            // opposite of the new one.
            this.OnPropertyChanged(nameof(Restricted), !value, value);
        }
    }

    public bool AllowsDefaultCommandSend { get; set; }

    public bool AllowsVirtualStatusSet { get; set; }

    public string RestrictId { get; private set; }

    public RestrictedActionComponent(IComponentContainer container, string restrictId, Action action, Func<bool> canExecute, string name = null) : base(container, action, canExecute, name)
    {
        // The id is stored lowercased. A null id throws here.
        this.RestrictId = restrictId.ToLower();
    }

    /// <summary>
    /// Execute consults this, so a restriction anywhere up the chain blocks the action.
    /// </summary>
    public override bool CanExecute() => base.CanExecute() && !this.IsRestricted();
}
