/*
 * Edits the host application's maximum number of auto-save files: the constructor copies the
 * current setting into Value, and ApplyOption writes the edited Value back after the base apply
 * step.
 */
using Armonia.Common.Services;
using Caliburn.Micro;
using DalroVio.MVVM;

namespace Armonia.UI.ViewModels.Options
{
    public class AutoSavesMaxFilesOptionItem : ValueOptionItem<int>
    {
        #region Constructors

        public AutoSavesMaxFilesOptionItem()
        {
            IHostApplication hostApp = IoC.Get<IHostApplication>();
            Value = hostApp.AutoSavesMaxFiles;
        }

        #endregion

        #region Public Methods

        public override void ApplyOption()
        {
            base.ApplyOption();
            IHostApplication hostApp = IoC.Get<IHostApplication>();
            hostApp.AutoSavesMaxFiles = Value;
        }

        #endregion
    }
}
