using System.Collections.Generic;

namespace DalroVio.Entities.Commands
{
  /// <summary>
  /// A command that sets several values at once: its sub-commands grouped by the key they set. A
  /// key may hold several commands; the first is the one to apply.
  /// </summary>
  public abstract class MultiSet : Command
  {
    public abstract IEnumerable<KeyValuePair<string, IEnumerable<Command>>> Commands { get; }
  }
}
