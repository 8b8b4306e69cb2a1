using System;
using System.ComponentModel;
using it.aldalia.Framework.Client.Layers.ServiceProxy;

namespace it.aldalia.Framework.Client.Layers.DCO
{
    /// <summary>
    /// Modified marks a pending change that must be persisted; Owner links to the containing
    /// object.
    /// </summary>
    public interface IDco : INotifyPropertyChanged, it.aldalia.Framework.Commons.IEntityWrapper
    {
        /// <summary>
        /// set/get boolean property indicating DCO has been modificated and must be persisted
        /// </summary>
        bool Modified { get; set; }

        /// <summary>
        /// Indicates the object owning this given one,
        /// </summary>
        object Owner { get; set; }
    }

    public interface IIdentifiableDco : IDco, INotifyPropertyChanged, it.aldalia.Framework.Commons.IEntityWrapper
    {
        object Id { get; set; }
    }

    /// <summary>
    /// DCOs supporting the update method should implement this interface
    /// </summary>
    public interface IIdentifiableDco<TId> : IIdentifiableDco
    {
        /// <summary>
        /// Hides the object Id with a typed one, so implementers expose both.
        /// </summary>
        new TId Id { get; set; }
    }
}

namespace it.aldalia.Framework.Client.Layers.ServiceProxy
{
    [Flags]
    public enum DCOAllowedOperation
    {
        None = 0x0,

        Get = 0x1,

        Create = 0x2,

        Modify = 0x4
    }
}
