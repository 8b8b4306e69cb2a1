using System;
using System.Windows;
using System.ComponentModel;

namespace DalroVio.Graphics.ZoomEntry
{
	//Represents a zoom entry
	public class ZoomEntry : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		//Zoom factor name
		public string Name { get; private set; }

		/// <summary>
		/// Set only by the tick-pass constructor. The zoom-spaces constructor leaves it null.
		/// </summary>
		public string YTicks { get; private set; }

		//The amount of ticks the major tick frequency separate for
		public double MajorTicksPass { get; private set; }

		//The tick frequency for the zoom setting
		public double TickFrequency { get; private set; }

		//The frequency of major ticks
		public double MajorTickFrequency => MajorTicksPass * TickFrequency;

		//The graph bounds for the zoom setting
		public Rect Bounds { get; private set; }

		//Create a new Zoon Entry
		public ZoomEntry(string name, Rect bounds, int zoomSpaces, int unitSpaces = 1)
		{
			// The name is what ToString shows, so it must not be empty.
			if (String.IsNullOrEmpty(name))
				throw new ArgumentException("A not null or empty name must be provided", "name");

			Name = name;
			Bounds = bounds;

			//Compute the zoom parameters
			TickFrequency = bounds.Height / zoomSpaces / unitSpaces;
			MajorTicksPass = bounds.Height / zoomSpaces / TickFrequency;
		}

		//Create a new Zoon Entry
		public ZoomEntry(string name, Rect bounds, double tickPass, double majorTickPass, string yTicks = "")
		{
			if (String.IsNullOrEmpty(name))
				throw new ArgumentException("A not null or empty name must be provided", "name");

			Name = name;
			Bounds = bounds;

			//Set zoom parameters
			TickFrequency = tickPass;
			MajorTicksPass = majorTickPass;
			YTicks = yTicks;
		}

		//Update the ZoomEntry bounding box
		public void UpdateBounds(Rect bounds, int zoomSpaces = 6, int unitSpaces = 1)
		{
			Bounds = bounds;

			//Compute the new zoom parameters	
			TickFrequency = bounds.Height / zoomSpaces / unitSpaces;
			MajorTicksPass = bounds.Height / zoomSpaces / TickFrequency;

			OnPropertyChanged(nameof(Bounds));
			OnPropertyChanged(nameof(TickFrequency));
			OnPropertyChanged(nameof(MajorTicksPass));
			// Derived from the two values above, so it is announced as well.
			OnPropertyChanged(nameof(MajorTickFrequency));
		}

		//Returns a string that represents the ZoomEntry instance
		public override string ToString()
		{
			return Name;
		}

		protected virtual void OnPropertyChanged(string propertyName)
		{
			// A local copy keeps the event from becoming null between the check and the call if a
			// handler is removed.
			var propChanged = PropertyChanged;
			if (propChanged != null)
			{
				propChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
