/*
 * Holds a mute flag that can be edited and sent as a command. The constructors fill in a null
 * synchronize condition and the name "Mute", then reach the full one, which passes true as the
 * final base argument.
 */
using System;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common.Components
{
    public class Mute : StandardComponentWithCommandBase<bool>
    {
        #region Constructors

        public Mute(IComponentContainer container, IStateDetails<bool> stateDetails, InvokeCommandCallback<bool> setMuteCallback)
            : this(container, stateDetails, setMuteCallback, null)
        { }

        public Mute(IComponentContainer container, IStateDetails<bool> stateDetails, InvokeCommandCallback<bool> setMuteCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging)
            : this(container, stateDetails, setMuteCallback, conditionForSynchronizeOnEditableStateChanging, "Mute")
        { }

        /// <summary>
        /// Each argument goes to the base unchanged.
        /// </summary>
        public Mute(IComponentContainer container, IStateDetails<bool> stateDetails, InvokeCommandCallback<bool> setMuteCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging, string name)
            : base(container, stateDetails, setMuteCallback, conditionForSynchronizeOnEditableStateChanging, name, true)
        { }

        #endregion
    }
}
