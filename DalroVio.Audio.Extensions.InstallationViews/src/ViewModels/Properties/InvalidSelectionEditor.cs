/*
 * Accepts any selection and does nothing with it, since EditItemsProperties has an empty body.
 * Instance creates one shared object on first read, and the private constructor leaves no other
 * way to get one.
 */
using System.Collections;

namespace DalroVio.Audio.Extensions.InstallationViews.ViewModels.Properties
{
    /// <summary>
    /// Invalid items for editing selection
    /// </summary>
    public class InvalidSelectionEditor : BaseProprtiesEditor
    {
        private static InvalidSelectionEditor m_instance;
        private InvalidSelectionEditor()
        {

        }

        public static InvalidSelectionEditor Instance => m_instance ?? (m_instance = new InvalidSelectionEditor());
        #region Overrides of BaseProprtiesEditor
        /// <inheritdoc />
        public override void EditItemsProperties(IEnumerable items)
        {
        }

        #endregion
    }
}
