using System.Collections;
using DalroVio.MVVM.Windows;

namespace DalroVio.Audio.Extensions.InstallationViews.ViewModels.Properties
{
    /// <summary>
    /// provides a base for the properties of specific view models.
    /// </summary>
    public abstract class BaseProprtiesEditor : LocalizableScreen
    {
        #region Public Methods

        /// <summary>
        /// Loads the given selection into the editor; items of other types are ignored by each
        /// implementation.
        /// </summary>
        public abstract void EditItemsProperties(IEnumerable items);

        #endregion
    }
}
