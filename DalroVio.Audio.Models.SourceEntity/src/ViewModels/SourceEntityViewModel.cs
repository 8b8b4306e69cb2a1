/*
 * View model for a source entity that exposes the entity as its root, both typed and through the
 * untyped interface. Once a model is assigned, it fetches the equalizer view model for the entity.
 */
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Entities;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows;

namespace DalroVio.Audio.Models.SourceEntity.ViewModels
{
    public class SourceEntityViewModel : BaseEntityViewModel<SourceEntity>,  DalroVio.Entities.IHaveRootEntity<SourceEntity>
    {

        #region Entities

        IEntity IHaveRootEntity.RootEntity => Model;

        public SourceEntity RootEntity => Model;

        #endregion

        #region Public properties

        public EqualizerViewModel Equalizer { get; private set; }

        #endregion

        #region Private methods

        protected override void OnModelAssigned()
        {
            // Base runs first, so Model is set before its components are read below.
            base.OnModelAssigned();

            this.Equalizer = ViewModelManager.GetViewModel<EqualizerViewModel>(Model.Equalizer);
            // Needs Equalizer from the line above; the entity's mute view model is attached to the
            // equalizer rather than exposed here.
            this.Equalizer.Mute = ViewModelManager.GetViewModel<MuteViewModel>(Model.Mute);
        }

        #endregion

    }
}
