using System.Threading.Tasks;

namespace DalroVio.MVVM.PromptBox {
    /// <summary>
    /// Checks the text typed in a prompt box; the message goes with the outcome to the user.
    /// </summary>
    public delegate Task<(PromptBoxValidation Validation, string Message)> PromptBoxValidator(string value);
}
