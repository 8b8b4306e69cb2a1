/*
 * Picks the item container style for entries in the control patching list. Items implementing
 * ISelectorPosition get the plain list item style, source entity and scene wrappers get the
 * assignable item style, and any other item gets null. A single shared instance is exposed through
 * Istance.
 */
using System.Windows;
using System.Windows.Controls;
using Armonia.Workspace.ViewModels.Wrappers;
using Armonia.Workspace.Views.RubberBand.Design.PhysicalControls.Popups.Themes;
using DalroVio.Audio.Entities.PhysicalEntities;

namespace Armonia.Workspace.ViewModels.RubberBand.Design.PhysicalControls.Popups.Selectors
{
    public class ControlPatchingItemContainerStyleSelector : StyleSelector
    {
        #region members

        /// <summary>
        /// Backing field for the shared instance; it stays null until Istance is first read.
        /// </summary>
        private static ControlPatchingItemContainerStyleSelector m_istance;

        #endregion

        #region properties

        public static ControlPatchingItemContainerStyleSelector Istance
        {
            // Creates the instance on first access and returns the same one afterwards.
            get { return m_istance ?? (m_istance = new ControlPatchingItemContainerStyleSelector()); }
        }

        #endregion

        #region ctor

        /// <summary>
        /// Private, so the only way to get a selector is through Istance.
        /// </summary>
        private ControlPatchingItemContainerStyleSelector() { }

        #endregion

        #region methods

        public override Style SelectStyle(object item, DependencyObject container)
        {
            // Checked first, so an item that is also a wrapper gets the plain style.
            if (item is ISelectorPosition)
                return ControlPatchingItemTemplate.Istance["DATA_ListBoxItemStyle"] as Style;

            if (item is SourceEntityWrapper || item is SceneWrapper)
                return ControlPatchingItemTemplate.Istance["DATA_ListBoxAssignableItemStyle"] as Style;


            // A null style lets WPF fall back to the container's default style.
            return null;
        }

        #endregion
    }
}
