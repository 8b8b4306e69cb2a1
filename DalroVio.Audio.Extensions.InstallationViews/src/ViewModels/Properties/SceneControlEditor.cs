/*
 * Applies the inherited colour and size editing to the SceneControl items of a selection. Those
 * items are kept in a list that the base setters reach through getSelectedItems.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls.UIControls;

namespace DalroVio.Audio.Extensions.InstallationViews.ViewModels.Properties
{
    /// <summary>
    /// Allows to modify the properties of the SceneControlItems
    /// </summary>
    public class SceneControlEditor : BaseAppearanceControlEditor
    {
        #region fields

        private static SceneControlEditor m_instance;
        private readonly List<SceneControl> m_selectedItems;

        #endregion fields

        #region Private Constructors

        public SceneControlEditor()
        {
            m_selectedItems = new List<SceneControl>();
        }

        #endregion Private Constructors

        /// <summary>
        /// Creates one shared instance on first read; the public constructor still allows separate
        /// instances.
        /// </summary>
        public static SceneControlEditor Instance => m_instance ?? (m_instance = new SceneControlEditor());

        #region overrides of BaseAppearanceControlEditor

        /// <inheritdoc />
        protected override IEnumerable<BaseAppearanceControl> getSelectedItems()
        {
            return m_selectedItems;
        }

        /// <inheritdoc />
        public override void EditItemsProperties(IEnumerable items)
        {
            // The list is cleared before filtering, so a null selection leaves nothing to write
            // to; other item types are dropped by OfType before the base call.
            m_selectedItems.Clear();
            if (items != null)
            {
                var controls = items.OfType<SceneControl>().ToList();
                m_selectedItems.AddRange(controls);
                base.EditItemsProperties(controls);
            }
        }

        #endregion
    }
}
