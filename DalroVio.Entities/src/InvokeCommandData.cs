/*
 * Pairs a command with a predicate that decides, for a given ICommandProducer, whether the command
 * may be invoked. Both values are required and fixed after construction.
 */
using DalroVio.Entities.Components;
using System;

namespace DalroVio.Entities
{
	public class InvokeCommandData
	{
		public Command Command { get; private set; }
		public Func<Command, ICommandProducer, bool> Predicate { get; private set; }

		public InvokeCommandData(Command command, Func<Command, ICommandProducer, bool> predicate)
		{
			if (command == null)
				throw new ArgumentNullException(nameof(command));
			if (predicate == null)
				throw new ArgumentNullException(nameof(predicate));
			Command = command;
			Predicate = predicate;
		}

		public bool CanInvoke(ICommandProducer device)
		{
			return Predicate(Command, device);
		}

		public bool IsEquivalentTo(InvokeCommandData other)
		{
			// Delegate equality means that two instances match only when their predicates refer to
			// the same method and target.
			return other != null && Command.Equals(other.Command) && Predicate.Equals(other.Predicate);
		}
	}
}
