using System;
using DalroVio.Events;
using DalroVio.MVVM.Enums;
using DalroVio.MVVM.Interfaces;

namespace Armonia.Model;

/// <summary>
/// The program's choice of what happens to the values of a device that differ from the project's: asked, read, sent,
/// kept in step, ignored, or overwritten by the deploy that follows. The system-mode manager and the operator view set
/// it (exported by the bootstrapper); a handler of DesynchActionChanging can refuse a change.
/// </summary>
public class DesynchHandler : IDesynchHandler
{
	private DesynchHandlingMode m_desynchAction;

	public event EventHandler<EventArgs> DesynchActionChanged;

	public event EventHandler<CancellableEventArgsWrapper<DesynchHandlingMode>> DesynchActionChanging;

	public DesynchHandlingMode DesynchAction
	{
		get => m_desynchAction;
		set
		{
			if (m_desynchAction == value)
				return;

			var args = new CancellableEventArgsWrapper<DesynchHandlingMode>(value);
			DesynchActionChanging?.Invoke(this, args);
			if (args.Cancel)
				return;

			m_desynchAction = value;
			DesynchActionChanged?.Invoke(this, EventArgs.Empty);
		}
	}
}
