namespace DalroVio.Diagnostics
{
    /// <summary>
    /// Stores information related to the machine's screens.
    /// </summary>
    public class ScreenInfo
    {      
        /// <summary>
        /// Stored as given with no range check, so zero or negative sizes pass through.
        /// </summary>
        public double PrimaryScreenHeight { get; }
        public double PrimaryScreenWidth { get; }

        /// <summary>
        /// Initializes a new instance of ScreenInfo
        /// </summary>
        public ScreenInfo(double primaryScreenWidth, double primaryScreenHeight)
        {
            PrimaryScreenWidth = primaryScreenWidth;
            PrimaryScreenHeight = primaryScreenHeight;
        }
    }
}
