namespace DalroVio.Entities.Commands
{
  /// <summary>
  /// A command that sets one value, named by its key (the Armonia key of the value, which is the
  /// command id). Every command that carries a value (Command&lt;T&gt;) is one.
  /// </summary>
  public abstract class SetValueCommand : Command
  {
    protected SetValueCommand()
    {
    }

    protected SetValueCommand(params object[] parameters)
      : base(parameters)
    {
    }

    public virtual string Key => CommandId;
  }
}
