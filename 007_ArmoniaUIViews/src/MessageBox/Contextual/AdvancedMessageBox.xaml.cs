using DalroVio.Controls.Common.MVVM;
using DalroVio.Windows.Converters;
using DalroVio.Windows.Extensions;
using DalroVio.Windows.Services.Dialog;
using DalroVio.Windows.Shell;
using DalroVio.Windows.Themes;
using DalroVio.Windows.Themes.Extensions;
using System.Windows;
using System.Windows.Controls;

namespace Armonia.UI.Views.MessageBox.Contextual
{
    public partial class AdvancedMessageBox : DalroVio.Controls.OverlayWindow
    {
        #region Constructors

        /// <summary>
        /// InitializeComponent must run first: it builds the named buttons and the AskMeAgain box
        /// from the markup.
        /// </summary>
        public AdvancedMessageBox()
        {
            InitializeComponent();
        }

        #endregion Constructors
    }
}
