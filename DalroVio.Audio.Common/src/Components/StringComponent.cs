/*
 * Command component holding a string value; its constructors only chain to the command base,
 * supplying no sync condition and the name "StringComponent" by default, with auto-add on unless
 * the full constructor is told otherwise.
 */
using System;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common.Components
{
    public class StringComponent : StandardComponentWithCommandBase<string>
    {
        public StringComponent(IComponentContainer container, IStateDetails<string> stateDetails, InvokeCommandCallback<string> setValueCallback)
            : this(container, stateDetails, setValueCallback, null)
        { }

        /// <summary>
        /// Default name when none is given.
        /// </summary>
        public StringComponent(IComponentContainer container, IStateDetails<string> stateDetails, InvokeCommandCallback<string> setValueCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging)
            : this(container, stateDetails, setValueCallback, conditionForSynchronizeOnEditableStateChanging, "StringComponent")
        { }

        /// <summary>
        /// Passing autoAdd false keeps the base from registering the component with a
        /// DynamicComponentContainer.
        /// </summary>
        public StringComponent(IComponentContainer container, IStateDetails<string> stateDetails, InvokeCommandCallback<string> setValueCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging, string name, bool autoAdd = true)
            : base(container, stateDetails, setValueCallback, conditionForSynchronizeOnEditableStateChanging, name, autoAdd)
        { }
    }
}
