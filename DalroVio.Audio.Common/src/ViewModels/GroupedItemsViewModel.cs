namespace DalroVio.Audio.Common.ViewModels
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Composition;

    /// <summary>
    /// The grouped items view model.
    /// </summary>
    [Export]
    public class GroupedItemsViewModel : BaseViewModel<IList<object>>
    {
        #region Protected Method

        /// <summary>
        /// Called when the model is assigned.
        /// </summary>
        protected override void OnModelAssigned()
        {
            // Every element of Model must implement INotifyPropertyChanged, or the cast throws.
            // Items are appended without clearing existing ones.
            foreach (var item in this.Model)
            {
                this.Items.Add((INotifyPropertyChanged)item);
            }
        }

        #endregion
    }
}
