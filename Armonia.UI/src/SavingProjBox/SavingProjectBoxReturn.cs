/*
 * Outcome of the saving box: a cancel flag and a nullable success flag.
 */
namespace Armonia.UI.SavingProjBox
{
    public class SavingProjectBoxReturn
    {
        public bool Canceled { get; set; }
        public bool? SaveSucceeded { get; set; }
    }
}
