/*
 * Collects sub-commands keyed by CommandId under its own id, guarding the dictionary with a lock
 * on it for each access.
 */
using System.Collections.Generic;
using System.Linq;
using DalroVio.Entities;
using DalroVio.Entities.Commands;

namespace DalroVio.Audio.Common._Amplifier.Commands
{
	public class MultiCommand : MultiSet
	{
		private readonly Dictionary<string, Command> m_commands;

		/// <summary>
		/// The sub-commands by CommandId (one command a key), copied under the lock.
		/// </summary>
		public override IEnumerable<KeyValuePair<string, IEnumerable<Command>>> Commands
		{
			get
			{
				lock (m_commands)
					return m_commands.Select(x => new KeyValuePair<string, IEnumerable<Command>>(x.Key, new[] { x.Value })).ToList();
			}
		}

		public override string CommandId { get; }

		public MultiCommand(string commandId)
		{
			this.CommandId = commandId;
			m_commands     = new Dictionary<string, Command>();
		}

		public void AddCommand(Command cmd)
		{
			// A second command with the same id replaces the first.
			lock (m_commands)
				m_commands[cmd.CommandId] = cmd;
		}

		public int CommandCount()
		{
			lock (m_commands)
				return m_commands.Count;
		}

		public IEnumerable<Command> GetCommands()
		{
			// Iterator: the lock is taken when enumeration starts and held until it ends or is
			// disposed, so other access to m_commands waits meanwhile.
			lock (m_commands)
			{
				foreach (var element in m_commands.Values)
					yield return element;
			}
		}
	}
}
