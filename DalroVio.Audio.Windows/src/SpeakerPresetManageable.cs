/*
 * Adds upload, override and lock flags to a speaker preset library item without changing any
 * inherited data.
 */
using DalroVio.Audio.Windows.RoutingLayout;

namespace DalroVio.Audio.Windows
{
    public class SpeakerPresetManageable : SpeakerPresetLibraryItem
    {
        public bool Upload { get; set; }
        public bool Override { get; set; }
        public bool Lock { get; set; }

        /// <summary>
        /// The three flags come first in the argument list, and needOverride and needLock fill
        /// Override and Lock; the other eleven arguments pass unchanged to the library item
        /// constructor.
        /// </summary>
        public SpeakerPresetManageable(bool upload, bool needOverride, bool needLock, bool isSnappable, int presetType, string brand, string family, string model, string application, int waysNum, string description, SpeakerConfiguration data, string path, string waysType) : base(isSnappable, presetType, brand, family, model, application, waysNum, description, data, path, waysType)
        {
            Upload = upload;
            Override = needOverride;
            Lock = needLock;
        }
    }
}
