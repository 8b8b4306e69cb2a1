namespace DalroVio.MVVM.PromptBox {
    /// <summary>
    /// A prompt asking the user for a text.
    /// </summary>
    public interface IPromptBox {
        /// <summary>
        /// The text entered, or null when its validation failed.
        /// </summary>
        string GetValidatedResult();
    }
}
