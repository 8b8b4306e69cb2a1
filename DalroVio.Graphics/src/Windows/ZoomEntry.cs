using System;
using System.ComponentModel;

namespace DalroVio.Graphics.Windows;

/// <summary>
/// A class that represents a zoom entry;
/// </summary>
public class ZoomEntry : INotifyPropertyChanged
{
    /// <summary>
    /// Constructs a zoom entry with the given name and the bounds of the bounding box that represents how much to scale in the y by the zoom
    /// Moreover, the zoomSpaces is the number of spaces (ticks) to fit the height in between.
    /// </summary>
    /// <param name="name">The name of the zoom entry</param>
    /// <param name="bounds">The new bounds to set the ticks to.</param>
    /// <param name="unitSpaces">The number of units there are per zoomSpaces. (i.e. if 2, there'll be 2 or 2.5 ticks between this scale).</param>
    /// <param name="zoomSpaces">The number of ticks to fit the height between.</param>
    /// <exception cref="ArgumentException">Whenever the name either is null or empty.</exception>
    public ZoomEntry(string name, Rect bounds, int zoomSpaces, int unitSpaces = 1)
    {
        if (string.IsNullOrEmpty(name))
        {
            throw new ArgumentException("A not null or empty name must be provided", nameof(name));
        }

        Name = name;
        Bounds = bounds;
        // Example: height 120, zoomSpaces 6 and unitSpaces 2 give TickFrequency 10.
        TickFrequency = bounds.Height / zoomSpaces / unitSpaces;
        // Dividing the same quotient by TickFrequency gives back unitSpaces (2 in the example).
        // MajorTickFrequency therefore equals Height / zoomSpaces (20).
        MajorTicksPass = bounds.Height / zoomSpaces / TickFrequency;
        // Entries derived from bounds carry no custom tick list.
        YTicks = string.Empty;
    }

    /// <summary>
    /// Constructs a zoom entry with the given name and the number of ticks it freqs, and the number of ticks with the major frequency.
    /// </summary>
    /// <param name="name">The name of the zoom entry</param>
    /// <param name="bounds">The bounds of the zoom entry</param>
    /// <param name="tickPass">The number of ticks to pass by.</param>
    /// <param name="majorTickPass">The number of ticks to pass only through major ticks.</param>
    /// <param name="yTicks">The y tickx to use.</param>
    /// <exception cref="ArgumentException">Whenever the name either is null or empty.</exception>
    public ZoomEntry(string name, Rect bounds, double tickPass, double majorTickPass, 
        string yTicks = "")
    {
        if (string.IsNullOrEmpty(name))
        {
            throw new ArgumentException("A not null or empty name must be provided", nameof(name));
        }

        Name = name;
        Bounds = bounds;
        // Both spacings are stored as given, with no check against the bounds.
        TickFrequency = tickPass;
        MajorTicksPass = majorTickPass;
        YTicks = yTicks;
    }

    /// <summary>
    /// Gets the name of the zoom entry.
    /// </summary>
    public string Name { get; }

    /// <summary>
    /// Gets the number of ticks to pass.
    /// </summary>
    public double MajorTicksPass { get; private set; }

    /// <summary>
    /// Gets the tick length (i.e. the length for the ticks to point towards)
    /// </summary>
    public double TickFrequency { get; private set; }

    /// <summary>
    /// Gets the major tick frequency to use in the calculation (MajorTicksPass * TickFrequency).
    /// </summary>
    public double MajorTickFrequency => MajorTicksPass * TickFrequency;

    /// <summary>
    /// Gets the bounds of the ticks.
    /// </summary>
    public Rect Bounds { get; private set; }

    /// <summary>
    /// Gets a string with the y ticks to use.
    /// </summary>
    public string YTicks { get; }

    /// <summary>
    /// Occurs when a property changes
    /// </summary>
    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// Calls the property changed event for the given properties
    /// </summary>
    /// <param name="propertyName">The changed property as a string that will be called.</param>
    protected virtual void OnPropertyChanged(string propertyName)
    {
        // The null-conditional reads the delegate once, so an unsubscribe between the check and
        // the call cannot throw.
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Overriden to return the name as the item description.
    /// </summary>
    public override string ToString()
    {
        return this.Name;
    }

    /// <summary>
    /// Updates the zoom entry with the necessary bounds.
    /// </summary>
    /// <param name="bounds">The new bounds of the zoom entry.</param>
    /// <param name="zoomSpaces">The no. of spaces per inner ticks.</param>
    /// <param name="unitSpaces">The number of units to interpolate thor the zoom spaces of.</param>
    public void UpdateBounds(Rect bounds, int zoomSpaces = 6, int unitSpaces = 1)
    {
        // All three fields are set before any event is raised, so handlers never read a
        // half-updated entry. zoomSpaces defaults to 6 here, while the constructor requires it.
        Bounds = bounds;
        TickFrequency = bounds.Height / zoomSpaces / unitSpaces;
        MajorTicksPass = bounds.Height / zoomSpaces / TickFrequency;
        OnPropertyChanged("Bounds");
        OnPropertyChanged("TickFrequency");
        OnPropertyChanged("MajorTicksPass");
        // MajorTickFrequency has no backing field and changes with either factor, so it needs its
        // own notification. Name and YTicks cannot change and raise nothing.
        OnPropertyChanged("MajorTickFrequency");
    }
}
