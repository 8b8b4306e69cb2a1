/*
 * Contract for the project-saving box: call SetStart first, then read Result.
 */
namespace Armonia.UI.SavingProjBox
{
    public interface ISavingProjectBox
    {
        /// <summary>
        /// Starts update project
        /// </summary>
        void SetStart(bool isMoveToCloud, bool saveAsync = true);
        SavingProjectBoxReturn Result { get; }
    }
}
