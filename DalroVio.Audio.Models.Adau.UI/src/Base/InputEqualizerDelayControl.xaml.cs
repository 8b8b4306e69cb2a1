/*
 * Code-behind for a delay control; it only loads its XAML-defined content.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Adau.UI.Base
{
    /// <summary>
    /// Interaction logic for InputEqualizerDelayControl.xaml
    /// </summary>
    public partial class InputEqualizerDelayControl : UserControl
    {
        #region INSTANCE_CONSTRUCTORS

        /// <inheritdoc cref="InputEqualizerDelayControl" />
        public InputEqualizerDelayControl()
        {
            // Builds the elements declared in the matching XAML file.
            InitializeComponent();
        }

        #endregion INSTANCE_CONSTRUCTORS
    }
}
