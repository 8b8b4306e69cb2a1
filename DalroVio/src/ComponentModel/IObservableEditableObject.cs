using System;
using System.ComponentModel;
using DalroVio.Events;

namespace DalroVio.ComponentModel;

/// <summary>
/// An interface which defines an object that is aware of having the editing process started, ended or cancelled.
/// </summary>
public interface IObservableEditableObject : INotifyPropertyChanged, IEditableObject
{
    /// <summary>
    /// Occurs when edit has begun.
    /// </summary>
    event EventHandler<EditEventArgs> EditBegun;

    /// <summary>
    /// Occurs when edit ends.
    /// </summary>
    event EventHandler<EditEventArgs> EditEnded;

    /// <summary>
    /// Occurs when edit has been cancelled.
    /// </summary>
    event EventHandler<EditEventArgs> EditCancelled;

    /// <summary>
    /// Gets or sets a value indicating whether this instance is editing.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is editing; otherwise, <c>false</c>.
    /// </value>
    bool IsEditing { get; set; }
}
