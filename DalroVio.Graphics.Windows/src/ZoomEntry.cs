/*
 * Holds a named zoom level for a vertical axis: its bounds and its minor and major tick spacing.
 * The spacing is either derived from the bounds' height or taken as given. Change notices go out
 * only from UpdateBounds, which recomputes the spacing from new bounds.
 */
using System.ComponentModel;
using System.Windows;

namespace DalroVio.Graphics.Windows
{
    public class ZoomEntry : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; }
        public string YTicks { get; }
        public double MajorTicksPass { get; private set; }
        public double TickFrequency { get; private set; }
        public double MajorTickFrequency
        {
            get
            {
                // Spacing of major ticks in bounds units; e.g. height 600, zoomSpaces 6,
                // unitSpaces 2 gives TickFrequency 50, MajorTicksPass 2, so 100.
                return MajorTicksPass * TickFrequency;
            }
        }
        public Rect Bounds { get; private set; }

        public ZoomEntry(string name, Rect bounds, int zoomSpaces, int unitSpaces = 1)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new System.ArgumentException("A not null or empty name must be provided", nameof(name));
            }

            Name = name;
            Bounds = bounds;
            // Height is double, so these divisions are floating point; with nonzero height and
            // zoomSpaces, MajorTicksPass works out to unitSpaces.
            TickFrequency = bounds.Height / zoomSpaces / unitSpaces;
            MajorTicksPass = (bounds.Height / zoomSpaces) / TickFrequency;
        }

        /// <summary>
        /// Uses the spacing exactly as passed; only this constructor sets YTicks, which the other
        /// leaves null.
        /// </summary>
        public ZoomEntry(string name, Rect bounds, double tickPass, double majorTickPass, string yTicks = "")
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new System.ArgumentException("A not null or empty name must be provided", nameof(name));
            }

            Name = name;
            Bounds = bounds;
            TickFrequency = tickPass;
            MajorTicksPass = majorTickPass;
            YTicks = yTicks;
        }


        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying to a local keeps a handler removed after the null check from being invoked
            // as null.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public override string ToString()
        {
            return Name;
        }

        public void UpdateBounds(Rect bounds, int zoomSpaces = 6, int unitSpaces = 1)
        {
            Bounds = bounds;
            TickFrequency = bounds.Height / zoomSpaces / unitSpaces;
            MajorTicksPass = (bounds.Height / zoomSpaces) / TickFrequency;
            OnPropertyChanged(nameof(Bounds));
            OnPropertyChanged(nameof(TickFrequency));
            OnPropertyChanged(nameof(MajorTicksPass));
            // MajorTickFrequency has no setter, so its change must be raised here alongside its
            // two inputs.
            OnPropertyChanged(nameof(MajorTickFrequency));
        }
    }
}
