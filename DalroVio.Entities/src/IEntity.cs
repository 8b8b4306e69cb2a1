using System;
using System.ComponentModel;

namespace DalroVio.Entities
{
    /// <summary>
    /// An object of the system (amplifier, group, rack...) built from an entity model: a component
    /// container with an identity and a name.
    /// </summary>
    public interface IEntity : IComponentContainer, INotifyPropertyChanged, IViewModelable
    {
        Guid Id { get; }

        IEntityModel Model { get; }

        string Name { get; set; }
    }
}
