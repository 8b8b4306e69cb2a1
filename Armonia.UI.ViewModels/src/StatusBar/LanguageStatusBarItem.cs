/*
 * Status bar item with no state of its own; it only forwards the optional guid to StatusBarItem.
 */
using System;

namespace Armonia.UI.ViewModels.StatusBar
{
    public class LanguageStatusBarItem : StatusBarItem
    {
        #region Ctor

        public LanguageStatusBarItem(Guid? guid = null)
            : base(guid)
        {
        }

        #endregion
    }
}
