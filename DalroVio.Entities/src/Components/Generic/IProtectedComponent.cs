namespace DalroVio.Entities.Components.Generic
{
    /// <summary>
    /// Typed protected component guarded by a locker whose code is a TCode.
    /// </summary>
    public interface IProtectedComponent<TCode, T> : IProtectedComponent, IComponent<T>
    {
        new ILockerComponent<TCode> Locker { get; }
    }
}
