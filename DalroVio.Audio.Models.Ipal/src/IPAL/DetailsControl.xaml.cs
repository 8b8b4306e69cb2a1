/*
 * Rebuilds the details view's tabs whenever its data context changes. When the previous context
 * was an IPAL the tabs are cleared. When the new context is an IPAL, one localized General tab is
 * built, holding a GeneralDetailsControl whose foreground follows this control's.
 */
namespace DalroVio.Audio.Models.Ipal.IPAL
{
    #region Using Directives

    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using Armonia.Common.Localization;
    using DalroVio.Audio.Common.Localization;
    using DalroVio.Windows.Extensions;

    #endregion

    /// <summary>
    ///     Interaction logic for DetailsControl.xaml
    /// </summary>
    public partial class DetailsControl
    {
        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="DetailsControl" /> class.
        /// </summary>
        public DetailsControl()
        {
            InitializeComponent();
            // Subscribed after InitializeComponent so tabControlMain exists when the handler first
            // runs.
            DataContextChanged += OnDataContextChanged;
        }

        #endregion

        #region Methods

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var oldVm = e.OldValue as IPAL;
            var vm = e.NewValue as IPAL;
            if (oldVm != null)
            {
                // If the new context is not an IPAL, the tabs stay empty after this.
                tabControlMain.ItemsSource = null;
            }

            if (vm != null)
            {
                var tabsCollection = new List<object>();
                // Source is set to this so the binding reads this control's Foreground rather than
                // a path on the content's data context.
                var binding = new Binding(nameof(Foreground)) { Source = this };

                var generalTab = new TabItem();
                generalTab.SetBinding(DataContextProperty, vm);
                generalTab.SetLocalized<string>(HeaderedContentControl.HeaderProperty,
                       AudioCommonTextKeys.General.LocalizationSource,
                       AudioCommonTextKeys.General.Key);

                Control generalTabContent = new GeneralDetailsControl();
                generalTabContent.SetBinding(ForegroundProperty, binding);
                generalTab.Content = generalTabContent;
                tabsCollection.Add(generalTab);

                // A fresh list is assigned on each change, replacing any earlier tabs.
                tabControlMain.ItemsSource = tabsCollection;
            }
        }

        #endregion
    }
}
