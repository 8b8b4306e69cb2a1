using System.Globalization;
using DalroVio.MVVM.Windows.Extensions;

namespace DalroVio.UI.ViewModels.Shell
{
    public partial class Shell
    {
        /// <summary>
        /// Gets the Culture.
        /// </summary>
        /// <value>The Culture.</value>
        public CultureInfo Culture
        {
            // Resolved through the extension each time, and refreshed by OnCultureChanged.
            get { return this.GetCurrentCulture(); }
        }

    }
}
