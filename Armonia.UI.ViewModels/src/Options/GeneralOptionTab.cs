using System;

namespace Armonia.UI.ViewModels.Options
{
    /// <summary>
    /// The page of the options pane's general group (Armonia's OptionsPaneViewModel adds it there); what it shows is its
    /// view's.
    /// </summary>
    public class GeneralOptionTab : OptionItem
    {
        public GeneralOptionTab(Guid? guid = null)
            : base(guid)
        {
        }
    }
}
