namespace DalroVio.Entities.Components.Generic
{
    /// <summary>
    /// State details with the small and large steps an editor changes the value by.
    /// </summary>
    public interface IChangeableStateDetails<out T> : IStateDetails
    {
        T SmallChange { get; }

        T LargeChange { get; }
    }
}
