/*
 * Base for multi-components that send commands, built with a merge function for combining values.
 * After the base constructor it sets the name and registers the sync-on-edit condition; command
 * execution and synchronization send the decoded editable state, and values passed to
 * synchronization are decoded first.
 */
using System;
using DalroVio.Audio.Common.Localization;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Components.Multi;
using DalroVio.Entities.Extensions;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common.Components
{
    public abstract class StandardMultiComponentWithCommand<T> : RemoteableMultiComponent.WithCommand<T>
    {
        public IBlock Parent
        {
            get
            {
                // Throws InvalidCastException if the container is not an IBlock.
                return (IBlock)base.Container;
            }
        }

        public StandardMultiComponentWithCommand(IComponentContainer container, IStateDetails<T> stateDetails, Func<T, T, T> merge, InvokeCommandCallback<T> invokeCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging, string name)
            : base(container, stateDetails, merge, invokeCallback)
        {
            this.Name = name;
            this.RequestSynchronizeOnEditableStateChanging(conditionForSynchronizeOnEditableStateChanging);
        }

        protected override void ExecuteCommand()
        {
            this.InvokeCommand(this.DecodedEditableState);
        }

        protected override string GetNullValueText(string property)
        {
            return Localization.Helper.GetLocalizedString<bool>(this, this.LocalizationId, property);
        }


        protected override void OnRequestSynchronize()
        {
            // Only existence is checked here; paused or waiting state is not.
            if (!this.Exist)
                return;
            this.InvokeCommand(this.DecodedEditableState);
        }

        protected override void OnRequestSynchronize(T value)
        {
            // Decoded before the base handles it, as in the single-value command base.
            base.OnRequestSynchronize(this.DoDecode(value));
        }
    }
}
