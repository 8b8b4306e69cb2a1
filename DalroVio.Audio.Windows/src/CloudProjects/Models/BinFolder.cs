/*
 * Fixed bin folder under the root. It cannot be moved, and it takes its name from the localized
 * bin text in upper case, set without a cloud rename.
 */
using DalroVio.Globalization;
using DalroVio.Audio.Common.Localization;

namespace DalroVio.Audio.Windows.CloudProjects.Models
{
    public class BinFolder : Folder
    {
        public override bool CanBeMoved
        {
            get
            {
                return false;
            }
        }
        public BinFolder(RootFolder parent)
            : base(parent)
        {
            SetName(LocalizationManager.GetResource<string>(AudioCommonTextKeys.Bin).ToUpper(), false);
        }
    }
}
