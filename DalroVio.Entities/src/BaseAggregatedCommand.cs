using System.Collections.ObjectModel;

namespace DalroVio.Entities
{
  /// <summary>
  /// Base for commands made of other commands, sent one after the other; callers that only know
  /// this base read the parts through Commands.
  /// </summary>
  public abstract class BaseAggregatedCommand : Command
  {
    public abstract ReadOnlyCollection<Command> Commands { get; }
  }
}
