/*
 * Wraps StringComponent for names without adding any state or behavior. Each of the three
 * constructors forwards its arguments to the base constructor of the same shape. For the shorter
 * overloads, the name, auto-adding and sync defaults are whatever StringComponent supplies.
 */
using System;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common.Components
{
    /// <summary>
    /// Name string component whose constructors all pass straight through to StringComponent.
    /// </summary>
    public class NameComponent : StringComponent
    {
        #region Constructors
        
        /// <summary>
        /// Leaves the sync condition, name and autoAdd to StringComponent's own three-argument
        /// constructor.
        /// </summary>
        public NameComponent(IComponentContainer container, IStateDetails<string> stateDetails, InvokeCommandCallback<string> setValueCallback)
            : base(container, stateDetails, setValueCallback) { }

        /// <summary>
        /// Adds only the sync condition; the name and autoAdd still come from the matching
        /// StringComponent overload.
        /// </summary>
        public NameComponent(IComponentContainer container, IStateDetails<string> stateDetails, InvokeCommandCallback<string> setValueCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging)
            : base(container, stateDetails, setValueCallback, conditionForSynchronizeOnEditableStateChanging) { }

        /// <summary>
        /// autoAdd defaults to true but can be turned off.
        /// </summary>
        public NameComponent(IComponentContainer container, IStateDetails<string> stateDetails, InvokeCommandCallback<string> setValueCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging, string name, bool autoAdd = true)
            : base(container, stateDetails, setValueCallback, conditionForSynchronizeOnEditableStateChanging, name, autoAdd) { }

        #endregion
    }
}
