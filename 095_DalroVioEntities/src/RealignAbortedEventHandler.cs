using DalroVio.Entities.Messages;
using DalroVio.Entities.EventArgs;

namespace DalroVio.Entities;

/// <summary>
/// Raised when a realign is aborted.
/// </summary>
public delegate void RealignAbortedEventHandler(object sender, RealignAbortedEventArgs args);
