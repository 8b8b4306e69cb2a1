/*
 * Status bar item with no members beyond passing the optional guid to StatusBarItem.
 */
using System;

namespace Armonia.UI.ViewModels.StatusBar
{
    public class OptionsStatusBarItem : StatusBarItem
    { 
        public OptionsStatusBarItem(Guid? guid = null) : base(guid) { }
    }
}
