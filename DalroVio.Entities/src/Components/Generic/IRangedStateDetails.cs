namespace DalroVio.Entities.Components.Generic
{
    /// <summary>
    /// State details with a lower and an upper limit.
    /// </summary>
    public interface IRangedStateDetails<out T> : IRangedStateDetails
    {
        new T Minimum { get; }

        new T Maximum { get; }

        object IRangedStateDetails.Minimum => Minimum;

        object IRangedStateDetails.Maximum => Maximum;
    }
}
