/*
 * Pairs an entity with a choice of Read, Send or None, exposed as two checkbox-style booleans over
 * the single WhatToDo value.
 */
using DalroVio.BaseImplementations;
using DalroVio.Entities;

namespace Armonia.UI.ViewModels.MessageBox
{
	public class DesynchEntityWrapper : DisposablePropertyChangedBase
	{
		private DesyncAction m_whatToDo;

		public RemoteableEntity Entity { get; private set; }

		public bool DoRead
		{
			get => WhatToDo == DesyncAction.Read;
			// Clearing either flag sets None whatever was chosen, so unticking DoRead also drops a
			// Send choice.
			set => WhatToDo = value ? DesyncAction.Read : DesyncAction.None;
		}
		public bool DoSend
		{
			get => WhatToDo == DesyncAction.Send;
			set => WhatToDo = value ? DesyncAction.Send : DesyncAction.None;
		}

		public DesyncAction WhatToDo
		{
			get => m_whatToDo;
			private set
			{
				if (m_whatToDo == value)
					return;

				m_whatToDo = value;

				// All three are announced because one change can flip both booleans.
				OnPropertyChanged(nameof(WhatToDo));
				OnPropertyChanged(nameof(DoSend));
				OnPropertyChanged(nameof(DoRead));
			}
		}

		public DesynchEntityWrapper(RemoteableEntity entity, DesyncAction whatToDo)
		{
			WhatToDo = whatToDo;
			Entity = entity;
		}

		protected override void DisposeManagedResources()
		{
			Entity = null;
			base.DisposeManagedResources();
		}
	}
}
