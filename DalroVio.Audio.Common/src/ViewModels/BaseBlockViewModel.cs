using System.ComponentModel.Composition;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.ViewModels {
    /// <summary>
    /// Adds IHaveRootEntity and the IBlock constraint for block view models; the root entity is the
    /// model's.
    /// </summary>
    public abstract class BaseBlockViewModel<T> : BaseViewModel<T>, IHaveRootEntity where T : IBlock {
        public IEntity RootEntity => Model.RootEntity;
    }
}
