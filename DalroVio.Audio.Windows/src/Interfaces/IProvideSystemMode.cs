using System;
using DalroVio.Audio.Windows.Enums;
using DalroVio.Events;

namespace DalroVio.Audio.Windows.Interfaces
{
    /// <summary>
    /// Describes an object that can support System Mode.
    /// </summary>
    public interface IProvideSystemMode
    {
        /// <summary>
        /// Occurs when the system mode value has changed.
        /// </summary>
        event EventHandler<EventArgsWrapper<SystemMode>> SystemModeChanged;
        /// <summary>
        ///     Gets the system mode.
        /// </summary>
        /// <value>
        ///     The system mode.
        /// </value>
        SystemMode SystemMode { get; }
        /// <summary>
        /// Gets or sets whether to sync on startup.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [synchronize on startup]; otherwise, <c>false</c>.
        /// </value>
        bool SyncOnStartup { get; set; }

        /// <summary>
        /// Switches to the specified system mode.
        /// </summary>
        /// <param name="mode">The mode to switch to.</param>
        /// <returns>
        /// Returns true or false whether or not the new system mode is set.
        /// </returns>
        System.Threading.Tasks.Task<bool> TrySetSystemMode(SystemMode mode);
        /// <summary>
        /// Retrieves the system mode the provider is changing to.
        /// </summary>
        /// <returns>
        /// The system mode the provider is changing to.This can be null.
        /// </returns>
        SystemMode? WhatIsChangingTo();
    }
}
