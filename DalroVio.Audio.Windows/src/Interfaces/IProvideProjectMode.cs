using System;
using DalroVio.Audio.Windows.Enums;
using DalroVio.Events;

namespace DalroVio.Audio.Windows.Interfaces
{
    /// <summary>
    /// Describes an object that can support Project Mode.
    /// </summary>
    public interface IProvideProjectMode
    {
        /// <summary>
        /// Occurs after the project mode state is changed.
        /// </summary>
        event EventHandler<EventArgsWrapper<ProjectMode>> ProjectModeChanged;
        /// <summary>
        /// Occurs when the project mode state is changing.
        /// </summary>
        event EventHandler<CancellableEventArgsWrapper<ProjectMode>> ProjectModeChanging;
        /// <summary>
        /// Gets the project mode.
        /// </summary>
        /// <value>
        /// The project mode.
        /// </value>
        ProjectMode ProjectMode { get; set; }
    }
}
