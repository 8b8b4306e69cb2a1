/*
 * Declares an unsigned integer command component whose constructors forward directly to the shared
 * command base, which handles decoding, synchronizing and registration.
 */
using System;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common.Components
{
	/// <summary>
	/// Command component for unsigned integer values. The name is always supplied by the caller.
	/// </summary>
	public class UIntComponent : StandardComponentWithCommandBase<uint>
	{
		/// <summary>
		/// Forwards through the base overload with no synchronize condition and autoAdd true, so a
		/// DynamicComponentContainer receives this component.
		/// </summary>
		public UIntComponent(IComponentContainer container, IStateDetails<uint> stateDetails, InvokeCommandCallback<uint> setCommandCallback, string name) :
			base(container, stateDetails, setCommandCallback, name)
		{ }

		/// <summary>
		/// With autoAdd false the base skips registration, leaving the caller to add the component.
		/// </summary>
		public UIntComponent(IComponentContainer container, IStateDetails<uint> stateDetails, InvokeCommandCallback<uint> setCommandCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging, string name, bool autoAdd = true)
			: base(container, stateDetails, setCommandCallback, conditionForSynchronizeOnEditableStateChanging, name, autoAdd)
		{ }
	}
}
