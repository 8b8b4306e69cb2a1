namespace DalroVio.Audio.Common.Flexa
{
    /// <summary>
    /// Defines the <see cref="FlexaAudioFile" />
    /// </summary>
    public class FlexaAudioFile
    {
        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the Description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlexaAudioFile"/> class.
        /// </summary>
        /// <param name="name">The name<see cref="string"/>.</param>
        /// <param name="description">The description<see cref="string"/>.</param>
        public FlexaAudioFile(string name, string description)
        {
            // Both values are stored as given, with no null or length check.
            Name = name;
            Description = description;
        }
    }
}
