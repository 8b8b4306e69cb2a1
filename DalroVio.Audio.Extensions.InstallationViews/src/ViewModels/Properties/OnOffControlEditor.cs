/*
 * Applies the inherited colour and size editing to the OnOffControl items of a selection. Those
 * items are kept in a list that the base setters reach through getSelectedItems.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls.UIControls;

namespace DalroVio.Audio.Extensions.InstallationViews.ViewModels.Properties
{
    /// <summary>
    /// Allows to modify the properties of the OnOffControll items
    /// </summary>
    public class OnOffControlEditor : BaseAppearanceControlEditor
    {
        #region fields

        private static OnOffControlEditor m_instance;
        private readonly List<OnOffControl> m_selectedItems;

        #endregion fields

        #region Private Constructors

        public OnOffControlEditor()
        {
            m_selectedItems = new List<OnOffControl>();
        }

        #endregion Private Constructors

        /// <summary>
        /// Creates one shared instance on first read; the public constructor still allows separate
        /// instances.
        /// </summary>
        public static OnOffControlEditor Instance => m_instance ?? (m_instance = new OnOffControlEditor());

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
                var controls = items.OfType<OnOffControl>().ToList();
                m_selectedItems.AddRange(controls);
                base.EditItemsProperties(controls);
            }
        }

        #endregion
    }
}
