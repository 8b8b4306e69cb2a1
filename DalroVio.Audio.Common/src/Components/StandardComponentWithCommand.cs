/*
 * Base for single-value components that send commands: the constructor sets the default
 * control-text key, resets encoding and decoding to defaults and can register the component with a
 * dynamic container. Command execution and synchronization send the decoded editable state through
 * InvokeCommand, and values handed to synchronization or used as invoke defaults are decoded
 * first.
 */
using System;
using DalroVio.Audio.Common.Localization;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common.Components
{
	public class StandardComponentWithCommand<T> : StandardComponentWithCommandBase<T>
	{
		public StandardComponentWithCommand(IComponentContainer container, IStateDetails<T> stateDetails, InvokeCommandCallback<T> setCommandCallback, string name)
			: base(container, stateDetails, setCommandCallback, name)
		{ }

		public StandardComponentWithCommand(IComponentContainer container, IStateDetails<T> stateDetails, InvokeCommandCallback<T> setCommandCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging, string name, bool autoAdd = true)
			: base(container, stateDetails, setCommandCallback, conditionForSynchronizeOnEditableStateChanging, name, autoAdd)
		{ }
	}

	public abstract class StandardComponentWithCommandBase<T> : RemoteableComponent.WithCommand<T>
	{
		/// <summary>
		/// Chains with no sync condition and auto-add on.
		/// </summary>
		protected StandardComponentWithCommandBase(IComponentContainer container, IStateDetails<T> stateDetails, InvokeCommandCallback<T> setCommandCallback, string name)
			: this(container, stateDetails, setCommandCallback, null, name, true)
		{ }

		protected StandardComponentWithCommandBase(IComponentContainer container, IStateDetails<T> stateDetails, InvokeCommandCallback<T> setCommandCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging, string name, bool autoAdd = true) :
			base(container, stateDetails, setCommandCallback, conditionForSynchronizeOnEditableStateChanging, name)
		{
			this.DefaultControlTextPropertyName = "control";
			this.ResetEncDecToDefault();

			// Registration happens only for a DynamicComponentContainer and only when autoAdd is
			// true; other containers are left untouched.
			if (container is DynamicComponentContainer && autoAdd)
				((DynamicComponentContainer)container).AddComponent(this);
		}

		protected override void ExecuteCommand()
		{
			this.InvokeCommand(this.DecodedEditableState);
		}

		protected override string GetNullValueText(string property)
		{
			return Localization.Helper.GetLocalizedString<T>(this, this.LocalizationId, property);
		}

		protected override void OnRequestSynchronize()
		{
			// No command is sent while the component does not exist, is paused or is waiting.
			if (!this.Exist || this.IsPaused || this.IsWaiting)
				return;
			this.InvokeCommand(this.DecodedEditableState);
		}

		protected override void OnRequestSynchronize(T value)
		{
			// The incoming value is decoded before the base class handles it.
			base.OnRequestSynchronize(this.DoDecode(value));
		}

		protected override bool TryGetInvokeDefaultValue(out T value)
		{
			// Without a base default, false is returned and no decoding happens.
			if (!base.TryGetInvokeDefaultValue(out value))
				return false;
			value = this.DoDecode(value);
			return true;
		}
	}
}
