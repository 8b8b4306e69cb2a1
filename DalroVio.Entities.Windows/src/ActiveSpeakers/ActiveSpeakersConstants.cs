/*
 * Defines four constant string keys, all prefixed "activespeaker", for application notes, preset
 * name, application and revision entries.
 */
namespace DalroVio.Entities.Windows.ActiveSpeakers
{
    public static class ActiveSpeakersConstants
    {
        public const string APPLICATION_NOTES_KEY = "activespeakerapplicationnotes";

        public const string PRESET_NAME_KEY = "activespeakerpresetname";

        public const string APPLICATION_KEY = "activespeakerapplication";

        public const string REVISION_KEY = "activespeakerrevision";
    }
}
