/*
 * Adds restriction settings to a threshold component: three boolean flags and a lowercased
 * restriction id. Each flag setter skips unchanged values and otherwise raises a changing notice
 * before storing and a changed notice after. The three constructors pass their other arguments to
 * the matching Threshold constructors.
 */
using System;
using DalroVio.Audio.Components;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Enums;
using DalroVio.Entities.Attributes;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Multi;

namespace DalroVio.Audio.Common.Components
{
	public class RestrictedThreshold : Threshold, IRestrictedComponent
	{
		/// <summary>
		/// All three flags start false.
		/// </summary>
		private bool m_allowsDefaultCommandSend = false;
		private bool m_allowsVirtualStatusSet = false;
		private bool m_restricted = false;

		public bool Restricted
		{
			get
			{
				return m_restricted;
			}
			set
			{
				// Returning early on an unchanged value keeps both notices from firing when
				// nothing changed.
				if (m_restricted == value)
					return;
				OnPropertyChanging<bool>("Restricted", m_restricted, value);
				m_restricted = value;
				// Because the guard above ensures the value changed, !value is the old value, e.g.
				// setting true passes old false, new true.
				OnPropertyChanged<bool>("Restricted", !value, value);
			}
		}

		public bool AllowsDefaultCommandSend
		{
			get
			{
				return m_allowsDefaultCommandSend;
			}
			set
			{
				if (m_allowsDefaultCommandSend == value)
					return;
				OnPropertyChanging<bool>("AllowsDefaultCommandSend", m_allowsDefaultCommandSend, value);
				m_allowsDefaultCommandSend = value;
				OnPropertyChanged<bool>("AllowsDefaultCommandSend", !value, value);
			}
		}

		public bool AllowsVirtualStatusSet
		{
			get
			{
				return m_allowsVirtualStatusSet;
			}
			set
			{
				if (m_allowsVirtualStatusSet == value)
					return;
				OnPropertyChanging<bool>("AllowsVirtualStatusSet", m_allowsVirtualStatusSet, value);
				m_allowsVirtualStatusSet = value;
				OnPropertyChanged<bool>("AllowsVirtualStatusSet", !value, value);
			}
		}

		public string RestrictId { get; }

		public RestrictedThreshold(IComponentContainer container, IStateDetails<double> stateDetails, string restrictId, InvokeCommandCallback<double> setCommandCallback)
			: base(container, stateDetails, setCommandCallback)
		{
			// Stored in lowercase using the current culture's rules; a null restrictId throws
			// NullReferenceException here, after the base constructor has already run.
			this.RestrictId = restrictId.ToLower();
		}

		public RestrictedThreshold(IComponentContainer container, IStateDetails<double> stateDetails, string restrictId, InvokeCommandCallback<double> setCommandCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging)
			: base(container, stateDetails, setCommandCallback, conditionForSynchronizeOnEditableStateChanging)
		{
			this.RestrictId = restrictId.ToLower();
		}

		public RestrictedThreshold(IComponentContainer container, IStateDetails<double> stateDetails, string restrictId, InvokeCommandCallback<double> setCommandCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging, string name)
			: base(container, stateDetails, setCommandCallback, conditionForSynchronizeOnEditableStateChanging, name)
		{
			this.RestrictId = restrictId.ToLower();
		}
	}
}
