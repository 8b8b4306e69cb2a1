/*
 * A slope component that adds the IRestrictedComponent flags. Each flag raises changing and
 * changed notifications only when its value actually flips. Unlike MaxCurrentDraw, the restrict id
 * comes from a separate restrictId argument rather than the name, and it is lower-cased once at
 * construction. Every constructor forwards the remaining arguments to the matching Slope
 * constructor.
 */
using System;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Equalizers.Filters.Components
{
    public class RestrictedSlope : Slope, IRestrictedComponent
    {
        #region Members

        /// <summary>
        /// Each of these fields is written only by its property setter.
        /// </summary>
        private bool m_allowsDefaultCommandSend;
        private bool m_allowsVirtualStatusSet;
        private bool m_restricted;

        #endregion

        #region IRestrictedComponent

        /// <summary>
        /// After the guard, the value is known to be flipping, so !value is the old value. For
        /// example, true to false raises changing(true, false) and then changed(true, false).
        /// </summary>
        public bool Restricted
        {
            get { return m_restricted; }
            set
            {
                if (m_restricted == value) return;

                OnPropertyChanging(nameof(Restricted), m_restricted, value);
                m_restricted = value;
                OnPropertyChanged(nameof(Restricted), !value, value);
            }
        }

        /// <summary>
        /// Follows the same guard, then changing, then store, then changed order. Setting an equal
        /// value does nothing.
        /// </summary>
        public bool AllowsVirtualStatusSet
        {
            get { return m_allowsVirtualStatusSet; }
            set
            {
                if (m_allowsVirtualStatusSet == value) return;

                OnPropertyChanging(nameof(AllowsVirtualStatusSet), m_allowsVirtualStatusSet, value);
                m_allowsVirtualStatusSet = value;
                OnPropertyChanged(nameof(AllowsVirtualStatusSet), !value, value);
            }
        }

        /// <summary>
        /// Follows the same pattern as the other two flags.
        /// </summary>
        public bool AllowsDefaultCommandSend
        {
            get { return m_allowsDefaultCommandSend; }
            set
            {
                if (m_allowsDefaultCommandSend == value) return;

                OnPropertyChanging(nameof(AllowsDefaultCommandSend), m_allowsDefaultCommandSend, value);
                m_allowsDefaultCommandSend = value;
                OnPropertyChanged(nameof(AllowsDefaultCommandSend), !value, value);
            }
        }

        /// <summary>
        /// Lower-cased with the current culture, so a null restrictId fails in the constructor.
        /// </summary>
        public string RestrictId { get; }

        #endregion

        #region Constructors

        /// <summary>
        /// The restrictId argument comes before the callback, unlike its position in
        /// MaxCurrentDraw, where the name serves as the id.
        /// </summary>
        public RestrictedSlope(IComponentContainer container, IStateDetails<double> stateDetails, string restrictId, InvokeCommandCallback<double> setSlopeCallback)
            : base(container, stateDetails, setSlopeCallback)
        {
            RestrictId = restrictId.ToLower();
        }

        public RestrictedSlope(IComponentContainer container, IStateDetails<double> stateDetails, string restrictId, InvokeCommandCallback<double> setSlopeCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging)
            : base(container, stateDetails, setSlopeCallback, conditionForSynchronizeOnEditableStateChanging)
        {
            RestrictId = restrictId.ToLower();
        }

        /// <summary>
        /// The name goes to Slope, while RestrictId comes only from restrictId, so the two can
        /// differ.
        /// </summary>
        public RestrictedSlope(IComponentContainer container, IStateDetails<double> stateDetails, string restrictId, InvokeCommandCallback<double> setSlopeCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging, string name)
            : base(container, stateDetails, setSlopeCallback, conditionForSynchronizeOnEditableStateChanging, name)
        {
            RestrictId = restrictId.ToLower();
        }

        #endregion
    }
}
