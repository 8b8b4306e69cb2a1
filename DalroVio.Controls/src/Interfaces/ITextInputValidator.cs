namespace DalroVio.Controls.Interfaces
{
    /// <summary>
    /// Decides whether text typed into a box may stay there.
    /// </summary>
    public interface ITextInputValidator
    {
        /// <summary>
        /// True when <paramref name="composedText"/>, the text as it would be after the input, is valid.
        /// </summary>
        bool ValidateTextInput(string composedText);
    }
}
