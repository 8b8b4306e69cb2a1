/*
 * Folder that lists projects shared with the user: it cannot be moved, accepts nothing moved in,
 * and gets a localized name.
 */
using DalroVio.Audio.Common.Localization;
using DalroVio.Globalization;

namespace DalroVio.Audio.Projects.Cloud.Models
{
    public class SharedWithMeFolder : Folder
    {
        public override bool CanBeMoved => false;

        public override bool AcceptMoveIn => false;

        public SharedWithMeFolder(RootFolder parent) : base(parent)
        {
            SetName(LocalizationManager.GetResource<string>(AudioCommonTextKeys.SharedWithMe), false);
        }
    }
}
