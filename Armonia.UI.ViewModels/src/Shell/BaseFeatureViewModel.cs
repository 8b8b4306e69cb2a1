/*
 * Base view model for a dockable pane that shows a feature; once the model is assigned, the pane
 * takes its Guid and display name from the feature's factory.
 */
using DalroVio.MVVM.Enums;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Entities.Features;
using DalroVio.MVVM;

namespace Armonia.UI.ViewModels.Shell
{
    public class BaseFeatureViewModel : BaseModelViewModel<Feature>
    {
        #region Protected fields

        protected Feature m_Feature;

        #endregion

        protected BaseFeatureViewModel(Feature feature, DockingMode mode = DockingMode.AutoHideDock)
            : base(mode)
        {
            // Kept apart from Model, which this constructor does not set.
            m_Feature = feature;
        }

        public new Feature Model 
        {
            get { return base.Model; }
            set { base.Model = value; }
        }

        protected override void OnModelAssigned()
        {
            UpdateGuid(Model.Factory.Guid);
            DisplayName = Model.Factory.Description;
        }
    }
}
