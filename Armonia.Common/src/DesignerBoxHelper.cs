using System.Windows;
using DalroVio.Controls.Designer;

namespace Armonia.Common
{
    /// <summary>
    /// Provides some helper methods to serialize designer box data templates
    /// </summary>
    public static class DesignerBoxHelper
    {
        /// <summary>
        /// Returns the default data template key of the given state
        /// </summary>
        /// <param name="state">State from it extract the default data template key</param>
        /// <returns>The default data template key</returns>
        public static ComponentResourceKey ExtractDefaultDataTemplateKey(DesignerBoxToolState state)
        {
            // The key is tied to the runtime type of the state, so each derived state class needs
            // its own "default" template entry; a template for the base class is not found for a
            // subclass.
            return new ComponentResourceKey(state.GetType(), "default");
        }
    }
}
