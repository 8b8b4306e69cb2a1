/*
 * Holds a double-valued current limit that can be edited and sent as a command. It also carries
 * the restriction flags of IRestrictedComponent, and each flag raises changing and changed
 * notifications only when its value actually flips. RestrictId is the lower-cased component name.
 * The four constructors reach the base in two ways: with a name only, or with a synchronize
 * condition, a name and autoAdd.
 */
using System;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;


namespace DalroVio.Audio.Common.Components
{
    public class MaxCurrentDraw : StandardComponentWithCommandBase<double>, IRestrictedComponent
    {
        #region Members
        /// <summary>
        /// These three fields back the restriction properties, and each is written only by its
        /// property setter.
        /// </summary>
        private bool m_allowsDefaultCommandSend;
        private bool m_allowsVirtualStatusSet;
        private bool m_restricted;
        #endregion


        #region IRestrictedComponent

        /// <summary>
        /// A bool setter that gets past the equality guard must be flipping the value, so !value is
        /// exactly the old value reported in the changed notification. For example, going from
        /// false to true gives changing(false, true), then the store, then changed(false, true).
        /// </summary>
        public bool Restricted
        {
            get { return m_restricted; }
            set
            {
                if (m_restricted == value)
                    return;

                OnPropertyChanging(nameof(Restricted), m_restricted, value);
                m_restricted = value;
                OnPropertyChanged(nameof(Restricted), !value, value);
            }
        }

        /// <summary>
        /// Follows the same guard, then changing, then store, then changed order as Restricted.
        /// </summary>
        public bool AllowsDefaultCommandSend
        {
            get { return m_allowsDefaultCommandSend; }
            set
            {
                if (m_allowsDefaultCommandSend == value)
                    return;

                OnPropertyChanging(nameof(AllowsDefaultCommandSend), m_allowsDefaultCommandSend, value);
                m_allowsDefaultCommandSend = value;
                OnPropertyChanged(nameof(AllowsDefaultCommandSend), !value, value);
            }
        }

        /// <summary>
        /// Follows the same pattern. Setting it to the value it already has raises no
        /// notifications.
        /// </summary>
        public bool AllowsVirtualStatusSet
        {
            get { return m_allowsVirtualStatusSet; }
            set
            {
                if (m_allowsVirtualStatusSet == value)
                    return;

                OnPropertyChanging(nameof(AllowsVirtualStatusSet), m_allowsVirtualStatusSet, value);
                m_allowsVirtualStatusSet = value;
                OnPropertyChanged(nameof(AllowsVirtualStatusSet), !value, value);
            }
        }

        /// <summary>
        /// Set once in the constructors to name.ToLower(), so it follows the current culture's
        /// lower-casing and fails on a null name.
        /// </summary>
        public string RestrictId { get; }
        #endregion

        #region Constructors
        /// <summary>
        /// The named name argument picks the four-parameter overload below, because the
        /// six-parameter one has no default for its condition. This path therefore uses the base
        /// constructor that takes no condition and no autoAdd.
        /// </summary>
        public MaxCurrentDraw(IComponentContainer container, IStateDetails<double> stateDetails, InvokeCommandCallback<double> setCommandCallback)
            : this(container, stateDetails, setCommandCallback, name: "MaxCurrentDraw")
        { }

        /// <summary>
        /// Resolves to the six-parameter overload, so autoAdd takes its default of true.
        /// </summary>
        public MaxCurrentDraw(IComponentContainer container, IStateDetails<double> stateDetails, InvokeCommandCallback<double> setCommandCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging)
            : this(container, stateDetails, setCommandCallback, conditionForSynchronizeOnEditableStateChanging, "MaxCurrentDraw")
        { }

        public MaxCurrentDraw(IComponentContainer container, IStateDetails<double> stateDetails, InvokeCommandCallback<double> setCommandCallback, string name)
            : base(container, stateDetails, setCommandCallback, name)
        {
            RestrictId = name.ToLower();
        }

        /// <summary>
        /// Unlike the component's other constructors, this one lets the caller turn autoAdd off.
        /// </summary>
        public MaxCurrentDraw(IComponentContainer container, IStateDetails<double> stateDetails, InvokeCommandCallback<double> setCommandCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging, string name, bool autoAdd = true)
            : base(container, stateDetails, setCommandCallback, conditionForSynchronizeOnEditableStateChanging, name, autoAdd)
        {
            RestrictId = name.ToLower();
        }
        #endregion
    }
}
