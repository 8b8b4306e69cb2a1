/*
 * Exports a ribbon to MEF that passes the imported menu to the base ribbon and sets its image from
 * a pack URI into the application's resources.
 */
using System;

namespace Armonia.Shell.Ribbon
{
    using System.ComponentModel.Composition;
    using Armonia.UI.Menu;
    using Armonia.UI.Ribbon;

    [Export(typeof(IRibbon))]
    public class ViewModel : UI.ViewModels.Ribbon.Ribbon
    {
        [ImportingConstructor]
        public ViewModel(IMenu menu)
            : base(menu)
        {
            ImageUri = new Uri("pack://application:,,,/Resources/Images/Armonia.png");
        }
    }
}
