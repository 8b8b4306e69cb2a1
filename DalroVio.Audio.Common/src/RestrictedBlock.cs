namespace DalroVio.Audio.Common
{
	using DalroVio.Entities.Components.Generic;
	using DalroVio.Entities;
	using DalroVio.Entities.Components;
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// typycal usage scenario for this block: this block will be added to a boardgroup that
	/// can be restricted to use by disabling blocks or components that are not in the RestrictedComponentRestrictList. Using the RestrictedBlock is
	/// a way to implement restriction capability to tables that act as view of a different table so that logic of restrictions can be re-used
	/// </summary>
	public abstract class RestrictedBlock : BlockBase, IRestrictedComponentContainer
	{
		private bool m_restricted;

		public bool Restricted
		{
			get { return m_restricted; }
			set
			{
				// Assigning the same value does nothing and raises no change notification.
				if (m_restricted == value)
				{
					return;
				}

				m_restricted = value;
				OnPropertyChanged("Restricted");
			}
		}

		public bool AllowsDefaultCommandSend { get; set; }

		public bool AllowsVirtualStatusSet { get; set; }

		public string RestrictId { get; private set; }

		protected RestrictedBlock(string blockId, IComponentContainer parent, string restrictId) 
			: this(blockId, restrictId, null, parent, null, null, 0)
		{
		}
		protected RestrictedBlock(string blockId, string restrictId, IEnumerable<IComponent> components, IComponentContainer parent, string name = null, string description = null, int globalIndex = 0)
			:base(blockId, components, parent, name, description, globalIndex)
        {
			// The id is lowercased so comparisons against it ignore case; a null restrictId throws
			// here.
			this.RestrictId = restrictId.ToLower();
		}
	}
}
