using Caliburn.Micro;

namespace Armonia.UI.ViewModels.TemplateRecent
{
    /// <summary>
    /// A command button of a start-screen section (see TemplateRecentItemViewModel.Commands).
    /// </summary>
    public class TextButtonViewModel : PropertyChangedBase
    {
    }
}
