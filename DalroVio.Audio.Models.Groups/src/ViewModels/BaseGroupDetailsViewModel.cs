/*
 * Base for group details tabs. Once a group model is assigned, it exposes the group's members as a
 * read-only bindable collection and disposes that collection with the view model. It also reports
 * a localized display name and never reports an alarm.
 */
using DalroVio.MVVM.Windows.Collections;

namespace DalroVio.Audio.Models.Groups.ViewModels
{
    public abstract class BaseGroupDetailsViewModel : MVVM.Windows.BaseEntityViewModel<BasicGroup>, BaseGroupEntityViewModel.IGroupTabViewModel
    {
        #region Protected Methods

        protected override void DisposeManagedResources()
        {
            // Members is disposed before the base cleanup runs.
            Members.Dispose();

            base.DisposeManagedResources();
        }

        protected override string GetDisplayName()
        {
            return Globalization.LocalizationManager.GetResource<string>(Audio.Common.Localization.AudioCommonTextKeys.General);
        }

        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();

            // Members stays null until a model is assigned and is rebuilt here from the model's
            // member list.
            Members = Model.Members.AsReadOnlyBindable();
        }

        #endregion Protected Methods

        #region Public Properties
        public bool IsInAlarm
        {
            get
            {
                return false;
            }
        }

        public MVVM.Windows.Collections.ReadOnlyBindableCollection<DalroVio.Entities.Grouping.IGroupable> Members { get; private set; }
        #endregion Public Properties
    }
}
