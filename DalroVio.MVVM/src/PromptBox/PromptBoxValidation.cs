namespace DalroVio.MVVM.PromptBox {
    /// <summary>
    /// Outcome of a PromptBoxValidator: Failed keeps the prompt from returning the text, Continue
    /// accepts it after a warning.
    /// </summary>
    public enum PromptBoxValidation {
        Ok,
        Continue,
        Failed
    }
}
