/*
 * Carries the model name reported when a feed file is loaded.
 */
using System;

namespace DalroVio.FirmwareUpdate.EventsArgs
{
    public class FeedFileLoadedEventArgs : EventArgs
    {
        // Public properties
        public string Model { get; } 

        // Constructors
        public FeedFileLoadedEventArgs(string model)
        {
            this.Model = model;
        }
    }
}
