/*
 * Fixed folder under the root, named from the localized shared-with-me text. It cannot be moved,
 * nothing can be moved into it, and its name is set without a cloud rename.
 */
namespace DalroVio.Audio.Windows.CloudProjects.Models
{
    public class SharedWithMeFolder : Folder
    {
        public override bool CanBeMoved
        {
            get
            {
                return false;
            }
        }
        public override bool AcceptMoveIn
        {
            get
            {
                return false;
            }
        }

        public SharedWithMeFolder(RootFolder parent)
            : base(parent)
        {
            SetName(Globalization.LocalizationManager.GetResource<string>(Audio.Common.Localization.AudioCommonTextKeys.SharedWithMe), false);
        }
    }
}
