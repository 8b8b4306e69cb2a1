using DalroVio.Generic;

namespace DalroVio.Entities.Components.Generic
{
    /// <summary>
    /// Typed state details: the default value and the coercer work on T.
    /// </summary>
    public interface IStateDetails<T> : IStateDetails
    {
        new T Default { get; }

        new IValueCoercer<T> Coercer { get; }
    }
}
