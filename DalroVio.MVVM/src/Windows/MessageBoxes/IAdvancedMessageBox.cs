namespace DalroVio.MVVM.Windows.MessageBoxes
{
    /// <summary>
    /// A message box view model with the advanced button sets ("to all" answers, "do not ask me
    /// again"); GetResult gives the answer, combined with DoNotAskMeAgain when that was ticked.
    /// </summary>
    public interface IAdvancedMessageBox
    {
        AdvancedMessageBoxResult GetResult();
    }
}
