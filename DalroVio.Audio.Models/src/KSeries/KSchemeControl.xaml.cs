namespace DalroVio.Audio.Models.KSeries
{
    using System.Windows;
    using System.Windows.Controls;
    using Armonia.Common.Localization;
    using DalroVio.Audio.Common.Localization;

    /// <summary>
    /// Interaction logic for KSchemeControl.xaml
    /// </summary>
    public partial class KSchemeControl
    {
        #region Constructors/Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="KSchemeControl"/> class.
        /// </summary>
        public KSchemeControl()
        {
            // The page has only the buttons declared in its XAML; nothing is wired up in code
            // here.
            InitializeComponent();
        }

        #endregion
    }
}
