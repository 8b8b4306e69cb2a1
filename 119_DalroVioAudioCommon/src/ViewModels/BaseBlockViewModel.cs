using System.ComponentModel.Composition;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.ViewModels {
    /// <summary>
    /// Adds IHaveRootEntity and the IBlock constraint for block view models, with no members of its
    /// own.
    /// </summary>
    public abstract class BaseBlockViewModel<T> : BaseViewModel<T>, IHaveRootEntity where T : IBlock {
    }
}
