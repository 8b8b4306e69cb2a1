namespace DalroVio.Entities.ActiveSpeakers
{
    /// <summary>
    /// The commons constants usefull for the active speakers initialization process
    /// </summary>
    public static class ActiveSpeakersConstants
    {
        /// <summary>
        /// Key of the application notes
        /// </summary>
        public const string APPLICATION_NOTES_KEY = "activespeakerapplicationnotes";
        /// <summary>
        /// Key of the preset name
        /// </summary>
        public const string PRESET_NAME_KEY = "activespeakerpresetname";
        /// <summary>
        /// Key of the application
        /// </summary>
        public const string APPLICATION_KEY = "activespeakerapplication";
        /// <summary>
        /// Key of the revision
        /// </summary>
        public const string REVISION_KEY = "activespeakerrevision";
    }
}
