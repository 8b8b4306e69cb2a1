/*
 * Extends the integer component with three boolean flags and a restriction id for
 * IRestrictedComponent. Each flag setter ignores an assignment that leaves the value unchanged.
 * Otherwise it raises a changing notification with the old and new values, stores the new value,
 * and then raises a changed notification. The id is lowercased once in every constructor and is
 * read-only afterwards. The constructors mirror those of the integer component, with the id
 * inserted as the third argument.
 */
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using System;

namespace DalroVio.Audio.Common.Components;

public class RestrictedNumericComponentInt : NumericComponentInt, IRestrictedComponent
{
    private bool m_allowsDefaultCommandSend;

    private bool m_allowsVirtualStatusSet;

    private bool m_restricted;

    public bool AllowsDefaultCommandSend
    {
        get
        {
            return this.m_allowsDefaultCommandSend;
        }

        set
        {
            // Without this check, assigning the same value would still raise both notifications.
            if (this.m_allowsDefaultCommandSend != value)
            {
                this.OnPropertyChanging(nameof(AllowsDefaultCommandSend), this.m_allowsDefaultCommandSend, value);
                this.m_allowsDefaultCommandSend = value;
                // The setter only gets here when the value flipped, so !value is exactly the old
                // value. The same reasoning holds for the other two setters.
                this.OnPropertyChanged(nameof(AllowsDefaultCommandSend), !value, value);
            }
        }
    }

    public bool AllowsVirtualStatusSet
    {
        get
        {
            return this.m_allowsVirtualStatusSet;
        }

        set
        {
            if (this.m_allowsVirtualStatusSet != value)
            {
                this.OnPropertyChanging(nameof(AllowsVirtualStatusSet), this.m_allowsVirtualStatusSet, value);
                this.m_allowsVirtualStatusSet = value;
                this.OnPropertyChanged(nameof(AllowsVirtualStatusSet), !value, value);
            }
        }
    }

    public bool Restricted
    {
        get
        {
            return this.m_restricted;
        }

        set
        {
            if (this.m_restricted != value)
            {
                this.OnPropertyChanging(nameof(Restricted), this.m_restricted, value);
                this.m_restricted = value;
                this.OnPropertyChanged(nameof(Restricted), !value, value);
            }
        }
    }

    /// <summary>
    /// A get-only auto-property, so it can be set only inside the constructors below.
    /// </summary>
    public string RestrictId
    {
        get;
    }

    public RestrictedNumericComponentInt(IComponentContainer container, StateDetails<int> stateDetails, string restrictId, InvokeCommandCallback<int> setDelayCallback) : base(container, stateDetails, setDelayCallback)
    {
        // ToLower follows the current culture's casing rules, and a null restrictId throws a
        // NullReferenceException here.
        RestrictId = restrictId.ToLower();
    }

    public RestrictedNumericComponentInt(IComponentContainer container, StateDetails<int> stateDetails, string restrictId, InvokeCommandCallback<int> setDelayCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging) : base(container, stateDetails, setDelayCallback, conditionForSynchronizeOnEditableStateChanging)
    {
        RestrictId = restrictId.ToLower();
    }

    public RestrictedNumericComponentInt(IComponentContainer container, StateDetails<int> stateDetails, string restrictId, InvokeCommandCallback<int> setDelayCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging, string name) : base(container, stateDetails, setDelayCallback, conditionForSynchronizeOnEditableStateChanging, name)
    {
        RestrictId = restrictId.ToLower();
    }
}
