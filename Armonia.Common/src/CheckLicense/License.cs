using System;

namespace Armonia.Common.CheckLicense
{
    /// <summary>
    /// The licence of this installation
    /// </summary>
    public class License
    {
        /// <summary>
        /// Gets or sets when the program first ran here; the trial wait grows with the days since
        /// </summary>
        public DateTime DateTimeFirstRun { get; set; }
    }
}
