namespace IPALProtocol.Interfaces
{
    /// <summary>
    /// A command that hands itself to a CommandVisitor; par is passed through to the visitor.
    /// </summary>
    public interface CommandVisitable
    {
        object Accept(CommandVisitor visitor, object par);
    }
}
