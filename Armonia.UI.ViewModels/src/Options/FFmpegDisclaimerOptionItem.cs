using System;

namespace Armonia.UI.ViewModels.Options
{
    /// <summary>
    /// The notice about the audio converter the program uses, shown last in the options pane (Armonia's
    /// OptionsPaneViewModel); the text is its view's, it stores no option.
    /// </summary>
    public class FFmpegDisclaimerOptionItem : OptionItem
    {
        public FFmpegDisclaimerOptionItem(Guid? guid = null)
            : base(guid)
        {
        }
    }
}
