namespace DalroVio.Entities.Components.Generic
{
    /// <summary>
    /// State details with a lower and an upper limit, whatever the type of the state: the limits
    /// are boxed. Every <see cref="IRangedStateDetails{T}"/> is one.
    /// </summary>
    public interface IRangedStateDetails : IStateDetails
    {
        object Minimum { get; }

        object Maximum { get; }
    }
}
