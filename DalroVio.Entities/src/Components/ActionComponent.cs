/*
 * Wraps a delegate as a component whose state is a guarded invoker. Reading the state yields
 * Execute, which runs the action only when one exists and the optional predicate allows it.
 */
using System;
using DalroVio.Entities.Components.Base;

namespace DalroVio.Entities.Components
{
	public class ActionComponent : Component<Action>
	{
		/// <summary>
		/// One shared no-op default serves every instance of this component.
		/// </summary>
		private static readonly StateDetails<Action> m_actionStateDatails = new(() => { });

		protected Action Action { get; private set; }

		protected Func<bool> CanExecuteAction { get; private set; }

		public ActionComponent(IComponentContainer container, Action action, Func<bool> canExecute, string name = null)
			: base(container, m_actionStateDatails, name)
		{
			this.Action = action;
			this.CanExecuteAction = canExecute;
		}

		protected override Action GetState()
		{
			return Execute;
		}

		public virtual bool CanExecute()
		{
			// A missing predicate means the action is always executable.
			return this.CanExecuteAction == null || this.CanExecuteAction();
		}

		public void Execute()
		{
			if (this.Action != null && this.CanExecute())
			{
				this.Action();
			}
		}
	}
}
