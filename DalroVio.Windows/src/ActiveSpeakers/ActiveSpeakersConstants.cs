/*
 * Holds the language keys used to look up text for an active speaker's application, application
 * notes, preset name and revision.
 */
namespace DalroVio.Windows.ActiveSpeakers
{
    public static class ActiveSpeakersConstants
    {
        #region Language keys

        public const string APPLICATION_NOTES_KEY = "activespeakerapplicationnotes";
        public const string PRESET_NAME_KEY = "activespeakerpresetname";
        public const string APPLICATION_KEY = "activespeakerapplication";
        public const string REVISION_KEY = "activespeakerrevision";

        #endregion
    }
}
