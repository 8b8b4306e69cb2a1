/*
 * Folder for the bin: it cannot be moved, and its name is the localized bin text in upper case,
 * set without a cloud update.
 */
using DalroVio.Audio.Common.Localization;
using DalroVio.Globalization;

namespace DalroVio.Audio.Projects.Cloud.Models
{
    public class BinFolder : Folder
    {
        public override bool CanBeMoved => false;

        public BinFolder(RootFolder parent) : base(parent)
        {
            SetName(LocalizationManager.GetResource<string>(AudioCommonTextKeys.Bin).ToUpper(), false);
        }
    }
}
